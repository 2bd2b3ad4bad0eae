/*
 * Builds one list cell for an event banner. Set derives a cache path under the local event folder
 * and a server URL, both from the event's image file name. If the cached file is current, the
 * image loads at once; otherwise it is downloaded, written to that path and then loaded. The
 * loaded texture sizes the cell, which is only then added to the scroll list. A failed load
 * destroys the cell, and a click passes the event to UIEventMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEventCell : MonoBehaviour
{
	private const string EVENT_SUB_FOLDER = "/event";

	public UIListItem m_item;
	public SimpleSprite m_image;

	EventInfo m_event;
	UIScrollList m_ctrlList;
	string m_strBannerLocalPath;
	string m_strBannerServerPath;

	GlobalMgr m_global;
	DownLoader m_downloader;
	UIEventMgr m_parent;

	/// <summary>
	/// 뉴스 이미지를 작성한다. 네트워크로 부를 수 있는 것인 경우, 다운로드 기한을 체크하여 로딩한다
	/// </summary>
	public void Set(EventInfo info, UIScrollList ctrlList, UIEventMgr mgr)
	{
		m_global = GlobalMgr.instance;
		m_downloader = m_global.GetDownloader();
		m_parent = mgr;

		m_item.scriptWithMethodToInvoke = this;
		m_item.methodToInvoke = "OnClick";

		m_event = info;
		m_ctrlList = ctrlList;

		m_strBannerLocalPath = Tools.GetDefaultLocalPath() + EVENT_SUB_FOLDER + m_event.m_listImageFileName;
		m_strBannerServerPath = m_event.m_listImageURL + m_event.m_listImageFileName;

		if (m_event.CheckNeedPatchList(m_strBannerLocalPath) == false)
		{
			ShowImage();
			return;
		}

		m_downloader.Download(m_strBannerServerPath, OnDownloadImage, null, 0);
	}

	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq)
	{
		if (bSuccess)
		{
			// A failed download writes nothing and never calls ShowImage, so the cell is not added
			// to the list.
			Tools.CheckDirectory(m_strBannerLocalPath);
			System.IO.FileStream stream = Tools.SafeOpenFile(m_strBannerLocalPath);

			stream.Write(www.bytes, 0, www.bytes.Length);
			stream.Flush();
			stream.Close();

			ShowImage();
		}
	}

	public void ShowImage()
	{
		StartCoroutine(showImage());
	}

	IEnumerator showImage()
	{
		string strFile = Tools.GetLocalPath(EVENT_SUB_FOLDER + m_event.m_listImageFileName);

		WWW www = new WWW(strFile);

		yield return www;

		while (www.error != null && www.isDone == false)
		{
			yield return new WaitForSeconds(0.01f);
		}

		if (www.error == null)
		{
			Texture2D tex = www.texture;

			if (tex != null)
			{
				Vector2 texSize = new Vector2(tex.width, tex.height);

				// Pixels map to units at 0.01, so a 400×120 texture gives a 4 × 1.2 cell; ll is
				// the lower-left pixel, (0, 119) for that height.
				m_item.SetSize(tex.width * 0.01f, tex.height * 0.01f);
				m_image.SetTexture(tex);
				
				Vector2 ll = new Vector2(0, tex.height - 1.0f);
				m_image.Setup(tex.width * 0.01f, tex.height * 0.01f, ll, texSize);

				m_ctrlList.AddItem(m_item);
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	public void OnClick()
	{
		m_parent.OnClick(m_event);
	}
}
