/*
 * Builds the single scroll-list entry of an event detail popup. Set resolves a cached detail image
 * path under /event/detail and downloads the image when the event says the cache needs patching.
 * showImage then sizes the list item and background to the texture, adds the item to the list and
 * creates one subscription cell per entry in the event's subscription list. A subscription click
 * goes from the cell to OnSubscript, which calls the client; the result is shown in a popup and
 * the parent popup refreshes, which re-runs the whole flow.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class EventDetailItem : MonoBehaviour
{
    const string EVENT_DETAIL_SUB_FOLDER = "/event/detail";
    public UIListItem m_item;
    public SimpleSprite m_bg;
    public SpriteText   m_txtRemain;
    private UIScrollList m_ctrlList;
    private EventInfo m_event;

    private GlobalMgr m_global;
    private ClientMgr m_client;
    private DownLoader	        m_downloader;
	private string          m_strBannerLocalPath;// image.. local path
	private string          m_strBannerServerPath;//image .. server path

    /// <summary>
    /// Stays true until the first image is shown, so the parent plays its appear animation only
    /// once per item, even across refreshes.
    /// </summary>
    private bool m_bFirstTime = true;
    private Vector2 m_bgSize = new Vector2();
    /// <summary>
    /// Holds the subscription cell objects that SetInfo creates. They are destroyed before each
    /// rebuild so that refreshes don't stack duplicate rows.
    /// </summary>
    private List<GameObject> m_subscriptGoList = new List<GameObject>();
    private PopupEventDetail m_parent;

    private void Init() {
        m_global    = GlobalMgr.instance;
        m_client    = m_global.GetClientMgr();
        m_downloader = m_global.GetDownloader();
    }

    public void Clear() {
        m_bg.gameObject.SetActive(false);
    }

    public void Set(EventInfo info, UIScrollList list, PopupEventDetail parent)  {
        Init();
        m_event    = info;
        m_ctrlList = list;
        m_parent   = parent;

        // As with the server path, the file name is appended with no separator; showImage rebuilds
        // the same relative path, so the two must match.
        m_strBannerLocalPath	 = Tools.GetDefaultLocalPath() + EVENT_DETAIL_SUB_FOLDER + m_event.m_detailImageFileName;
        m_strBannerServerPath = m_event.m_detailImageURL + m_event.m_detailImageFileName;
        // If the path escapes the detail folder, Set returns early: no image, no loading popup and
        // no list entry.
        if (!IsInsideFolder(m_strBannerLocalPath, Tools.GetDefaultLocalPath() + EVENT_DETAIL_SUB_FOLDER)) {
            return;
        }
        if (m_event.CheckNeedPatchDetail(m_strBannerLocalPath) == false) {
            ShowImage();
            return;
        }

        // The loading popup opened here is closed in OnDownloadImage whether or not the download
        // succeeded.
        Tools.ShowPopupLoading(transform, -10f);
        m_downloader.Download(m_strBannerServerPath, OnDownloadImage, null);
    }

	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq) {
		Tools.ClosePopupLoading();
        if (bSuccess) {
			Tools.CheckDirectory(m_strBannerLocalPath);
			System.IO.FileStream fs	= Tools.SafeOpenFile(m_strBannerLocalPath);
			fs.Write(www.bytes, 0, www.bytes.Length);
			fs.Flush();
			fs.Close();
			
            ShowImage();
		}
	}

    private static bool IsInsideFolder(string path, string folder) {
        try {
            string full = Path.GetFullPath(path);
            string root = Path.GetFullPath(folder);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        } catch (System.Exception) {
            return false;
        }
    }

    public void ShowImage() {
        StartCoroutine(showImage());
    }

	private IEnumerator showImage() {
		string strFile = Tools.GetLocalPath(EVENT_DETAIL_SUB_FOLDER + m_event.m_detailImageFileName);
		WWW www = new WWW(strFile);
		yield return www;
        // Polls every 0.01 s only while the request reports an error and is not yet done.
        while (www.error != null && !www.isDone) {
            yield return new WaitForSeconds(0.01f);
        }

        if (www.error == null) {
		    Texture2D tex = www.texture;
		    if (tex != null) {
                // m_bgSize keeps the pixel size, and the item and background use 0.01 world units
                // per pixel. The background is shifted to the upper left by half its world size.
                // For example, 500x800 pixels gives a 5 x 8 item with the background at (-2.5, 4,
                // -0.1).
                m_bgSize.Set(tex.width, tex.height);
                m_item.SetSize(tex.width * 0.01f, tex.height * 0.01f);

                m_bg.SetTexture(tex);
                Vector2 ll = new Vector2(0f, tex.height-1);
                m_bg.Setup(tex.width * 0.01f, tex.height * 0.01f, ll, m_bgSize);
                m_bg.transform.localPosition    = new Vector3(-m_bgSize.x * 0.005f, m_bgSize.y * 0.005f, -0.1f);

                // The item is added only now that its size is known.
                m_ctrlList.AddItem(m_item);
                SetInfo();
			
                m_parent.ShowBG(m_bFirstTime);
                if (m_bFirstTime) {
                    m_bFirstTime    = false;
                }
            } else {
                // A missing texture or a load error destroys this item at once. Nothing is added
                // to the list, and ShowBG is never called, so the parent's background stays pushed
                // back.
                DestroyImmediate(gameObject);
            }
        } else {
            DestroyImmediate(gameObject);
        }
    }

    private void ClearSubscriptCell() {
        foreach (GameObject go in m_subscriptGoList) {
            DestroyImmediate(go);
        }
        m_subscriptGoList.Clear();
    }

    private void SetInfo() {
        ClearSubscriptCell();
        m_txtRemain.Text    = m_event.m_detailHeader.m_remainCount.ToString();

        // The prefab is loaded on every SetInfo. Each cell is parented to the background and given
        // its row index, which sets its position.
        GameObject prefab  = Resources.Load("Event/pref/prefEventDetailSubscriptCell") as GameObject;
        int count = m_event.m_subscriptionList.GetCount();
        for (int i = 0; i < count; i++) {
            GameObject go  = Instantiate(prefab) as GameObject;
            go.transform.parent    = m_bg.transform;
            go.name     = "Subscript_" + i;
            EventDetailSubscriptCell cell  = go.GetComponent<EventDetailSubscriptCell>();
            cell.Set(m_event.m_subscriptionList.GetAt(i), m_event, this, i);

            m_subscriptGoList.Add(go);
        }
    }

    /// <summary>
    /// Called by a subscription cell. The loading popup stays up until OnSubscriptResult closes it.
    /// </summary>
    public void OnSubscript(EventSubscriptInfo info) {
        Tools.ShowPopupLoading(transform, -10f);
        m_client.DoSubscriptEvent(m_global.m_myInfo, m_event, info, OnSubscriptResult);
    }
    public void OnSubscriptResult(bool bSuccess, string strError) {
        Tools.ClosePopupLoading();

        string  msg;
        if (bSuccess) {
            // Success shows a fixed message id, and failure looks up the server's error string.
            // Either way the parent then refreshes, fetching the detail again and rebuilding the
            // cells.
            msg = ErrorMsg.instance.GetMsg(-2015900);
        } else {
            msg = ErrorMsg.instance.GetMsg(strError);
        }
        Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg,
            null, transform, -5f);

        m_parent.Refresh();
    }
}
