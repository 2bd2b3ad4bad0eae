using UnityEngine;
using System.Collections;

/// <summary>
/// Offered when time runs out with blocks left: yes uses one bomb and GameMgr.ClearRemainBlock
/// breaks the rest; no (or the back key) goes to GameMgr.ShowResult.
/// </summary>
public class PopupUseItem : UIPopup
{
	public UIButton		m_btnYes;
	public UIButton		m_btnNo;

	public SpriteText	m_txtRemainCount;
	public SimpleSprite	m_imgPhoto;

	public GameObject	m_goPopup;

	public GameMgr		m_gameMgr;

	GlobalMgr	m_global;

	public void Show( int remainCount, Texture2D texPhoto )
	{
		m_global = GlobalMgr.instance;

		gameObject.SetActive(true);
		name = "PopupUseItem";

		m_btnYes.scriptWithMethodToInvoke = this;
		m_btnNo.scriptWithMethodToInvoke = this;
		m_btnYes.methodToInvoke = "OnYes";
		m_btnNo.methodToInvoke = "OnNo";

		// Without a bomb only "no" is left.
		if( GetBombCount() > 0 )	m_btnYes.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		else						m_btnYes.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_txtRemainCount.Text = remainCount.ToString();
		m_imgPhoto.SetTexture(texPhoto);

		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		m_global.AddPopup(this);
	}

	int GetBombCount()
	{
		return m_global.m_myCharInfo.m_itemAsset.ITEM[StoreInfo.ITEM_CODE.BOMB].m_count;
	}

	public void OnYes()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_global.m_myCharInfo.m_itemAsset.ITEM[StoreInfo.ITEM_CODE.BOMB].m_count --;
		m_global.GetClientMgr().DoUseItem(0, 0, 1, 0, null);

		Close();
		m_gameMgr.ClearRemainBlock();
	}

	public void OnNo()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Close();
		m_gameMgr.ShowResult();
	}

	/// <summary>
	/// The popup belongs to the scene, so it is only hidden after the disappear animation.
	/// </summary>
	void Close()
	{
		m_global.PopPopup();
		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);

		gameObject.SetActive(false);
	}

	public override void OnEscape()
	{
		OnNo();
	}
}
