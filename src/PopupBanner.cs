using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// The promo banner on Intro: the first banner of the server info, its picture cached under
/// "/banner" and checked by CRC. A tap on the picture opens its link; the close button hides it.
/// </summary>
public class PopupBanner : UIPopup
{
	public GameObject m_goPopup;
	public SimpleSprite m_img;
	public UIButton m_btnLink;
	public UIButton m_btnClose;

	GlobalMgr m_global;
	BannerInfo m_banner;
	bool m_bShow;

	/// <summary>
	/// Hidden until shown.
	/// </summary>
	void Awake()
	{
		m_goPopup.SetActive(false);
	}

	/// <summary>
	/// Intro may ask more than once; the banner shows once per scene, and not at all without one.
	/// </summary>
	public void ShowPopup()
	{
		if (m_bShow)
		{
			return;
		}

		m_global = GlobalMgr.instance;
		m_banner = m_global.m_bannerInfo.GetAt(0);
		if (m_banner == null)
		{
			gameObject.SetActive(false);
			return;
		}
		m_bShow = true;

		gameObject.name = "PopupBanner";
		gameObject.SetActive(true);
		m_goPopup.SetActive(true);

		m_btnLink.scriptWithMethodToInvoke = this;
		m_btnLink.methodToInvoke = "OnLink";
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";

		m_global.AddPopup(this);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		StartCoroutine(loadImage());
	}

	IEnumerator loadImage()
	{
		string strFile = "/banner" + m_banner.m_strFileName;
		string strLocal = Tools.GetDefaultLocalPath() + strFile;

		if (m_banner.CheckNeedPatch(strLocal))
		{
			WWW www = new WWW(m_banner.m_strPath + m_banner.m_strFileName);
			yield return www;
			if (www.error != null)
			{
				yield break;
			}

			Tools.CheckDirectory(strLocal);
			FileStream fs = Tools.SafeOpenFile(strLocal);
			fs.Write(www.bytes, 0, www.bytes.Length);
			fs.Close();
		}

		WWW local = new WWW(Tools.GetLocalPath(strFile));
		yield return local;

		Texture2D tex = local.texture;
		if (tex != null)
		{
			m_img.SetTexture(tex);
			m_img.Setup(tex.width * 0.01f, tex.height * 0.01f, new Vector2(0f, tex.height - 1f), new Vector2(tex.width, tex.height));
		}
	}

	/// <summary>
	/// Only a URL banner has somewhere to go.
	/// </summary>
	public void OnLink()
	{
		if (m_banner.m_linkType != BannerInfo.BANNER_LINK_URL || m_banner.m_linkURL == string.Empty)
		{
			return;
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Application.OpenURL(m_banner.m_linkURL);
	}

	public void OnClose()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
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
		OnClose();
	}
}
