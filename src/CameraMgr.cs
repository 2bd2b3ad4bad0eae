using UnityEngine;

/// <summary>
/// On the "Main Camera" of every scene: loads scenes, shows the loading popup, keeps the stack of
/// open popups and gives the back key to the top one.
/// </summary>
public class CameraMgr : MonoBehaviour
{
	const float LOADING_Z = 1f;

	/// <summary>
	/// The UI input object; GlobalMgr.EnableInput turns it off and on.
	/// </summary>
	public GameObject m_uiManager;

	UIStack m_popupStack = new UIStack();

	void Update()
	{
		// Scene managers that take the back key (GameMgr, MoreMgr, ...) are on the stack too.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			UIPopup popup = m_popupStack.Peek();
			if(popup != null)
			{
				popup.OnEscape();
			}
		}
	}

	public void GoScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}

	public void ShowLoading()
	{
		Tools.ShowPopupLoading(transform, LOADING_Z);
	}

	public void PushPopup(UIPopup popup)
	{
		m_popupStack.Push(popup);
	}

	public UIPopup PopPopup()
	{
		return m_popupStack.Pop();
	}

	public GameObject GetUIManager()
	{
		return m_uiManager;
	}
}
