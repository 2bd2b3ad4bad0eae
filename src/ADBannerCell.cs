/*
 * Shows one advertising banner. Set takes an ADInfo and hides the cell when it is null; otherwise
 * it builds a local cache path under the banner folder and a server URL from the image file name.
 * If ADInfo reports that the cached file needs no patch, the image is loaded from disk straight
 * away. Otherwise the downloader fetches it, OnDownloadImage writes the bytes to the cache path,
 * and the same disk load runs. Clicking the button opens the ad's link URL.
 */
using UnityEngine;
using System.Collections;

public class ADBannerCell : MonoBehaviour
{
    public  SimpleSprite    m_img;
    public  UIButton        m_btn;
    /// <summary>
    /// When Set gets null the cell is deactivated, so OnClick only fires once this holds a value.
    /// </summary>
    private ADInfo          m_obj       = null;

    private GlobalMgr	    m_global;
    private DownLoader      m_downloader;
	private string          m_strBannerLocalPath;// image.. local path
	private string          m_strBannerServerPath;//image .. server path
	
	/// <summary>
	/// Runs at the start of every Set, so the button's target and handler name are rebound each
	/// time. UIButton calls OnClick by name, so renaming that method breaks the click.
	/// </summary>
	private void Init() {
        m_global = GlobalMgr.instance;
		m_downloader = m_global.GetDownloader();

        m_btn.scriptWithMethodToInvoke	= this;
        m_btn.methodToInvoke            = "OnClick";
	}
	
	public void Set(ADInfo obj) {
        Init();
        m_obj       = obj;

        if (m_obj == null) {
			gameObject.SetActive(false);
			return;
		} else {
			gameObject.SetActive(true);
		}
		
		//load ad image
		m_strBannerLocalPath	= Tools.GetDefaultLocalPath() + "/banner" + m_obj.m_imageFileName;
		m_strBannerServerPath	= m_obj.m_imageServerPath + m_obj.m_imageFileName;
		
		// Both paths are resolved to absolute form, and nothing is shown when the cache path would
		// land outside the banner folder, for example when the file name climbs out with "..".
		if (!IsInsideFolder(m_strBannerLocalPath, Tools.GetDefaultLocalPath() + "/banner")) {
			return;
		}
		
		//need patch check
		if (m_obj.CheckNeedPatch(m_strBannerLocalPath) == false) {
            ShowBanner();
            return;
        }
		
		// The callback runs later, so the banner appears only after the download has written the
		// file.
		m_downloader.Download(m_strBannerServerPath, OnDownloadImage, null);
		
	}
	
	public void OnClick() {
        Debug.Log(m_obj.m_linkURL);
        if (m_obj.m_linkURL == null || m_obj.m_linkURL == string.Empty) {
            return;
        }
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Application.OpenURL(m_obj.m_linkURL);
	}
	
	/// <summary>
	/// A failed download is ignored and leaves the image unset. On success the cache file is
	/// written first and only then read back by ShowBanner, so the disk copy is what gets
	/// displayed.
	/// </summary>
	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq) {
		if (bSuccess) {
			Tools.CheckDirectory(m_strBannerLocalPath);
			System.IO.FileStream fs	= Tools.SafeOpenFile(m_strBannerLocalPath);
			fs.Write(www.bytes, 0, www.bytes.Length);
			fs.Flush();
			fs.Close();
			
            ShowBanner();
		}
	}
	
    /// <summary>
    /// Compares the normalized paths as an ordinal prefix. Any exception from GetFullPath yields
    /// false, which Set treats as "do not show".
    /// </summary>
    private static bool IsInsideFolder(string path, string folder) {
        try {
            string full = System.IO.Path.GetFullPath(path);
            string root = System.IO.Path.GetFullPath(folder);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        } catch (System.Exception) {
            return false;
        }
    }

    private void ShowBanner() {
        StartCoroutine(showBanner());
    }

	/// <summary>
	/// Loads the cached file through WWW and uses a lower-left of (0, height-1) with the full
	/// texture as the pixel region. Sizes use 0.01 world units per pixel, so a 600x200 image
	/// becomes 6 x 2.
	/// </summary>
	private IEnumerator showBanner() {
		string strFile = Tools.GetLocalPath("/banner" + m_obj.m_imageFileName);
		WWW www = new WWW(strFile);
		yield return www;
		
		Texture2D tex = www.texture;
		if (tex != null) {
			m_img.SetTexture(tex);
			Vector2 texSize = new Vector2(tex.width, tex.height);
			Vector2 ll = new Vector2(0f, texSize.y - 1f);
			m_img.Setup(tex.width * 0.01f, tex.height * 0.01f, ll, texSize);
		}
	}
}
