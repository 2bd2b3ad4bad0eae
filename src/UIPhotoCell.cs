/*
 * Drives one photo slot of a profile. SetEmpty shows a placeholder and, for the owner, the
 * register button. Set stores the key and two large-photo strings, shows the confirm status and
 * downloads the photo, and the download callback puts the texture on the sprite. A click opens the
 * enlarged photo popup only after Set. Choosing album or camera stores the upload mode globally
 * and loads the upload scene.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIPhotoCell : MonoBehaviour
{
	private const int READ_BUFFER_SIZE = 1024 * 20;

	private UIListItem		m_listItem;
	private PopupPhotoSelector m_selector;
	private DownLoader m_downLoader;
	private GlobalMgr m_global;
	private ClientMgr m_client;
	public SimpleSprite m_spritePhoto;
	public PackedSprite m_NoImage;
	private UIProfile m_uiProfile;

	private string m_key = string.Empty;
	private bool m_bRepresent;
	private bool m_bMine;
	private bool m_bCanEnlarge;

	private static readonly Vector2 IMG_SIZE = new Vector2(1.73f, 2.35f);
	private Vector2 m_texSize = new Vector2();

	private string[] m_strPhotoLarge = new string[2];

	public PackedSprite m_represent;
	public UIButton m_btnRegist;
	public PackedSprite m_iconCamera;

	public UIConfirmStatus m_status;

	private PopupWaitPhoto m_popupWait;	

	/// <summary>
	/// Set and SetEmpty both call this first, because the download and the click routing depend on
	/// the managers and the list item fetched here.
	/// </summary>
	private void Init()
	{
		m_downLoader = GlobalMgr.instance.GetDownloader();
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		m_listItem = GetComponent<UIListItem>();
		m_listItem.scriptWithMethodToInvoke = this;
		m_listItem.methodToInvoke = "OnClick";
	}

	public void OnClick()
	{
		// This stays false after SetEmpty, so an empty slot does not open the photo popup.
		if(m_bCanEnlarge == false)
			return;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Tools.ShowPhotoPopup(m_uiProfile, transform, -15, m_strPhotoLarge, m_bMine, m_bRepresent, m_key);
	}

	public void SetEmpty(UIProfile uiProfile, bool bMine)
	{
		Init();

		m_uiProfile = uiProfile;
		m_spritePhoto.Hide(true);
		m_spritePhoto.Hide(true);
		m_NoImage.Hide(false);
		m_iconCamera.Hide(!bMine);
		m_btnRegist.Hide(!bMine);
		m_represent.Hide(true);

		m_bCanEnlarge = false;

		// Status -1 is outside 0 to 2, so the confirm icon is hidden.
		m_status.SetStatus(-1);
	}

	public void Set(UIProfile uiProfile, string strPhoto, string[] strPhotoLarge, 
					string strKey, bool bMine, bool bRepresent, int confirmStatus)
	{
		Init();

		m_key = strKey;
		m_uiProfile = uiProfile;
		// This copies exactly two entries, so strPhotoLarge needs at least two elements.
		for(int i=0; i<2; i++)
			m_strPhotoLarge[i] = strPhotoLarge[i];

		m_spritePhoto.Hide(true);
		m_NoImage.Hide(true);
		m_btnRegist.Hide(true);
		m_represent.Hide(!bRepresent);
		m_bMine = bMine;
		m_bRepresent = bRepresent;

		m_status.SetStatus(confirmStatus);
		
		// The sprite stays hidden until OnImageDownLoad gets a texture, so a failed download
		// leaves it hidden.
		m_downLoader.Download(strPhoto, OnImageDownLoad, null, 0);
		
		m_bCanEnlarge = true;
	}
	
	public void OnImageDownLoad(bool bSuccess, WWW www, int delSeq)
	{
		if(bSuccess)
		{
			Texture2D tex = www.texture;
			if(tex != null)
			{
				SetImage(tex);
			}
		}
	}
	
	private void SetImage(Texture2D tex)
	{
		if(tex == null) return;
		
		m_spritePhoto.Hide(false);
		m_spritePhoto.SetTexture(tex);
		
		m_texSize.Set(tex.width, tex.height);
		// For a 200 by 300 texture the offset is (0, 299), and the sprite always gets the fixed
		// 1.73 by 2.35 size.
		Vector2 pixelOffset = new Vector2(0.0f, m_texSize.y-1);	// 우상단 픽셀 오프셋
		m_spritePhoto.Setup(IMG_SIZE.x, IMG_SIZE.y, pixelOffset, m_texSize);
	}
	
	
	public string GetPictureName()
	{
		DateTime t = DateTime.Now;
		
		// All fields are zero-padded local time, from year to millisecond, so names sort by time.
		// Two calls in the same millisecond give the same name.
		return "Ting_" + 
					t.Year.ToString("0000") +
					t.Month.ToString("00") +
					t.Day.ToString("00") +
					t.Hour.ToString("00") +
					t.Minute.ToString("00") +
					t.Second.ToString("00") +
					t.Millisecond.ToString("000") +
					".jpg";
	}

	public void OnSelectAtAlbum()
	{
		Caching.CleanCache();
		
		SelectPhoto(GlobalMgr.UPLOAD_PIC_MODE.UPM_ALBUM);
	}
	
	public void OnSelectAtCamera()
	{
		Caching.CleanCache();
		
		SelectPhoto(GlobalMgr.UPLOAD_PIC_MODE.UPM_CAMERA);
	}
	
	private void SelectPhoto(GlobalMgr.UPLOAD_PIC_MODE mode)
	{
		m_global.m_photoUploadMode = mode;

		Application.LoadLevel("UploadPicture");
	}

	public void OnUploadPhoto()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		GameObject objPrefab = Resources.Load("Profile/pref/prefPhotoSelector") as GameObject;
		GameObject objPopup = Instantiate(objPrefab) as GameObject;
		m_selector = objPopup.GetComponent<PopupPhotoSelector>();
		m_selector.Show(this);
	}
	IEnumerator coStopLoadingRotation()
	{
		yield return new WaitForSeconds(0.5f);
		
		PopupLoading.isRotation = false;
	}
	
}
