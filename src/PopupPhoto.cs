/*
 * Shows one profile photo in a popup, downloading it from the first of two URLs and falling back
 * to the second if that download reports failure. For the owner it offers deleting the photo or
 * making it the representative one. Each asks for a yes/no confirmation, sends a status update
 * through ClientMgr with the photo key, and on success refreshes the parent profile and closes.
 * The popup registers on the camera's popup stack when shown and leaves it before being destroyed.
 */
using UnityEngine;
using System.Collections;

public class PopupPhoto : UIPopup
{
	public GameObject m_goPopup;
	public SimpleSprite m_photo;
	public UIButton m_btnDel;
	public UIButton m_btnRepresent;
	public UIButton m_btnClose;

	GlobalMgr		m_global;
	DownLoader		m_downloader;
	ClientMgr		m_client;
	string			m_strPhoto;
	UIProfile		m_uiProfile;
	int				m_tryCount;
	Vector2 		m_texSize = new Vector2(0.0f, 0.0f);
	Vector2 		m_imageSize = new Vector2(5.45f, 7.0f);
	/// <summary>
	/// Primary and fallback photo URLs; m_tryCount selects the one being downloaded.
	/// </summary>
	string[]		m_strURL = new string[2];

	public void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_downloader = m_global.GetDownloader();
		m_btnDel.scriptWithMethodToInvoke = this;
		m_btnRepresent.scriptWithMethodToInvoke = this;
		m_btnDel.methodToInvoke = "OnDelClick";
		m_btnRepresent.methodToInvoke = "OnRepresentClick";

		m_tryCount = 0;
	}

	/// <summary>
	/// strURL must hold at least two entries. The popup starts with zero vertical scale before the
	/// appear animation plays.
	/// </summary>
	public void Show(UIProfile parent, Transform trans, float zPos, string[] strURL, bool bMine, bool bRepresent, string strKey)
	{
		Init();

		m_uiProfile = parent;
		m_goPopup.SetActive(true);
		m_goPopup.transform.localScale = new Vector3(1f, 0f, 1f);
		for(int i = 0; i < 2; ++i)
		{
			m_strURL[i] = strURL[i];
		}
		
		m_downloader.Download(m_strURL[0], OnTextureLoad);
		transform.position = new Vector3(0f, 0f, trans.position.z + zPos);
		m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		m_global.AddPopup(this);
		m_strPhoto = strKey;
		m_btnDel.transform.gameObject.SetActive(bMine);
		// Delete shows for the owner; representative shows only for an owner's photo that is not
		// already representative.
		m_btnRepresent.transform.gameObject.SetActive(bMine && !bRepresent);
	}

	/// <summary>
	/// A failed download bumps m_tryCount and retries with the next URL while the count stays below
	/// 2, so the first failure loads m_strURL[1] and the second stops; a success with a www error
	/// or no texture leaves the photo blank.
	/// </summary>
	void OnTextureLoad(bool bSuccess, WWW www, int delSeq)
	{
		if(bSuccess == true)
		{
			if(www.error == null)
			{
				Texture2D tex = www.texture;
				
				if(tex == null)
				{
					return;
				}
				
				m_photo.SetTexture(tex);
				m_texSize.Set(tex.width, tex.height);
				
				// Anchor at x 0 and y height minus 1, so a 640x480 image gives (0, 479); Setup
				// then fits the texture to the fixed 5.45 by 7.0 area.
				Vector2 uvAnc = new Vector2(0.0f, m_texSize.y - 1f);
				
				m_photo.Setup(m_imageSize.x, m_imageSize.y, uvAnc, m_texSize);
			}
		}
		else
		{
			++m_tryCount;
			if(m_tryCount < 2)
			{
				m_downloader.Download(m_strURL[m_tryCount], OnTextureLoad);
			}
		}
	}

	public void Close()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_global.PopPopup();
		m_goPopup.GetComponent<Animation>().Play("PopupDisappearVertical");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		StartCoroutine(close());
	}

	public void OnDelClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		//지우시겠습니까?
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(1100003), OnDelReply, transform, -5f);
	}

	public void OnDelReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)
		{
			return;
		}
		
		// Status 2 is sent on the delete path and 1 on the representative path; both answer
		// through OnResult.
		Tools.ShowPopupLoading(transform, -5f);
		//삭제를 요청하고 아래 임시함수 실행
		m_client.DoUpdatePhotoStatus(m_strPhoto, 2, OnResult);
	}

	public void OnRepresentClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		//대표 사진으로 설정하시겠습니까?
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(2002000), OnRepresentReply, transform, -5f);
	}
	
	public void OnRepresentReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)
		{
			return;
		}
		
		Tools.ShowPopupLoading(transform, -5f);
		//팝업사진을 대표사진으로 하겠다는 요청을 보내고 아래 임시함수 실행
		m_client.DoUpdatePhotoStatus(m_strPhoto, 1, OnResult);
	}

	/// <summary>
	/// Closes the loading view either way; on failure the popup stays open and no message is shown.
	/// </summary>
	public void OnResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		if(bSuccess == true)
		{
			m_uiProfile.RefreshAll();
			Close();
		}
	}

	/// <summary>
	/// Waits 0.5 s so the disappear animation plays before the object is destroyed.
	/// </summary>
	IEnumerator close()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.DestroyImmediate(gameObject, false);
	}

	public override void OnEscape()
	{
		Close();
	}
}
