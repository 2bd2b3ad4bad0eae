/*
 * Shows a loading picture with a filling gauge and then starts the game. StartGame hides this
 * object, calls GameMgr.StartScene and destroys the object, and Start schedules that call after
 * 0.02 seconds. OnDownLoad writes a downloaded picture to disk on success, after which coLoadImage
 * shows that picture or a built-in one and starts the gauge.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class LoadingMgr : MonoBehaviour
{
	private const float LOADING_TIME = 3.75f;
	
	/// <summary>
	/// Number of built-in loading pictures for each gender index, used as the exclusive upper bound
	/// of Random.Range.
	/// </summary>
	int[]	MAX_IMG_COUNT = new int[] {2, 3};
	
	public SimpleSprite	m_Img;
	public PackedSprite m_spriteGauge;
	
	public GameMgr	m_gameMgr;
	
	float		m_startTime;
	
	GlobalMgr	m_global;
	
	DownLoader		m_downloader;
	
	GameLoadingImage	m_gameLoadingImage;
	
	bool		m_bShow = false;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(coStartGame());
	}
	
	IEnumerator coStartGame()
	{
		yield return new WaitForSeconds(0.02f);
		
		StartGame();
		yield break;
	}
		
	public void OnDownLoad(bool bSuccess, WWW www, int delSeq)
	{
		string clientPath = m_gameLoadingImage.GetClientPath();
		
		// A failed download keeps the cached file; coLoadImage falls back to a built-in image
		// when there is none.
		if(bSuccess)
		{
			Tools.CheckDirectory(clientPath);
			
			FileStream fs = Tools.SafeOpenFile(clientPath);
			
			fs.Write(www.bytes, 0, www.bytes.Length);
			fs.Flush();
			fs.Close();
		}
		
		StartCoroutine(coLoadImage());
	}	
	
	IEnumerator coLoadImage()
	{
		WWW www = new WWW(m_gameLoadingImage.GetClientURL());
		
		yield return www;
		
		// Polls in case the yield returned before the download finished or failed.
		while(!www.isDone && www.error == null)
		{
			yield return new WaitForSeconds(0.01f);
		}
		
		if(www.error == null)
		{
			Texture2D tex = www.texture;
			m_Img.SetTexture(tex);
			m_Img.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}
		else
		{
			// For example, gender index 1 picks picture 0, 1 or 2 from Resources.
			int	imgSeq = Random.Range(0,MAX_IMG_COUNT[(int)m_global.m_myInfo.m_gender]);
			string	strImg = "Game/tex/loading/" + imgSeq;
			
			Texture2D tex = Resources.Load(strImg) as Texture2D;
			
			m_Img.SetTexture(tex);
			m_Img.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}
		
		m_bShow = true;
		m_startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Progress();
	}
	
	void Progress()
	{
		if( m_bShow == false )	return;
		
		float curTime = Time.time;
		
		// The gauge fills over 3.75 seconds and then stays full; the game starts once 1.3 times
		// that, about 4.9 seconds, has passed.
		float percent = (curTime - m_startTime) / LOADING_TIME;
		
		if( percent > 1.0f )
		{
			m_spriteGauge.TruncateRight(1.0f);
			
			if( percent > 1.3f )
			{
				StartGame();
			}
		}
		else
		{
			m_spriteGauge.TruncateRight(percent);
		}
	}
	
	void StartGame()
	{
		// Deactivated before StartScene, and the object is destroyed at once afterwards, so no
		// later Update or coroutine of this loader runs.
		gameObject.SetActive(false);
		
		m_gameMgr.StartScene();
		
		DestroyImmediate(gameObject, false);
	}
}
