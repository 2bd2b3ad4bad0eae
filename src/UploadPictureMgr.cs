using UnityEngine;
using System.Collections;

/// <summary>
/// The UploadPicture scene, loaded after the album or the camera was chosen. The native picker
/// sends the picked file's path to OnPickPhoto of the object named GAME_OBJECT_NAME ("NULL" or
/// nothing when the pick was cancelled). The picture is uploaded (DoUploadPhoto), registered
/// under the file name the upload gives back (DoSendtoUploadPhotoInfo), and Profile opens again.
/// </summary>
public class UploadPictureMgr : UIPopup
{
	public const string GAME_OBJECT_NAME = "UploadPictureMgr";

	GlobalMgr m_global;
	ClientMgr m_client;

	void Start()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		gameObject.name = GAME_OBJECT_NAME;
		m_global.AddPopup(this);

		Debug.Log("UploadPicture: waiting for the picture (" + m_global.m_photoUploadMode + ")");
	}

	public void OnPickPhoto(string strPath)
	{
		if (string.IsNullOrEmpty(strPath) || strPath == "NULL")
		{
			GoProfile();
			return;
		}

		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		StartCoroutine(upload(strPath));
	}

	IEnumerator upload(string strPath)
	{
		WWW www = new WWW("file://" + strPath);
		yield return www;

		if (www.error != null)
		{
			OnRegistResult(false, string.Empty);
			yield break;
		}

		m_client.DoUploadPhoto(m_global.m_myInfo.m_ID, www.bytes, OnUploadResult);
	}

	/// <summary>
	/// On success strFile is the name the server stored the picture under.
	/// </summary>
	public void OnUploadResult(bool bSuccess, string strFile)
	{
		if (bSuccess)
		{
			m_client.DoSendtoUploadPhotoInfo(strFile, OnRegistResult);
		}
		else
		{
			OnRegistResult(false, strFile);
		}
	}

	public void OnRegistResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			GoProfile();
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), OnErrorReply, transform, _POPUP_UP_POS);
		}
	}

	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		GoProfile();
	}

	/// <summary>
	/// Loaded directly, as this scene was, so the scene history still leads back from Profile.
	/// </summary>
	void GoProfile()
	{
		m_global.PopPopup();
		Application.LoadLevel(GameDefine.MENU_SCENE_NAME[(int)GameDefine.SCENE_TYPE.SCENE_PROFILE]);
	}

	public override void OnEscape()
	{
		OnPickPhoto(null);
	}
}
