/*
 * Shared base for the mode panels: Show does nothing here, and escape closes the panel animated
 * with a null lobby manager.
 */
using UnityEngine;

public class UIGameMode : UIPopup 
{
	protected LobbyMgr	m_lobbyMgr;
	
    protected bool		m_canStart = false;
	
	public virtual void Show(bool bShow, LobbyMgr lobbyMgr, bool bNeedAni)
	{
	}
    public override void OnEscape()
    {
        Show(false, null, true);
    }
}
