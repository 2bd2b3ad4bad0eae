using UnityEngine;
using System.Collections;

/// <summary>
/// The target's photo behind the blocks, dimmed during the round, with a heart; at the end it fades
/// in to full colour. The photo is also handed to GameMgr.m_texPhoto.
/// </summary>
public class UIPhoto : MonoBehaviour
{
	const float PHOTO_ALPHA = 0.5f;
	const float FADE_TIME = 1.0f;
	const int	MAX_GUEST_IMG_COUNT = 3;

	public SimpleSprite	m_imgPhoto;
	public PackedSprite	m_imgHeart;

	bool	m_bLoaded = false;
	bool	m_bFade = false;
	float	m_fadeStartTime;

	/// <summary>
	/// Downloads the first of the URLs that answers.
	/// </summary>
	public void ShowImage( string[] urls, GameMgr gameMgr )
	{
		m_bLoaded = false;
		StartCoroutine(coLoadImage(urls, gameMgr));
	}

	IEnumerator coLoadImage( string[] urls, GameMgr gameMgr )
	{
		for( int i = 0; i < urls.Length; i ++ )
		{
			if( string.IsNullOrEmpty(urls[i]) )	continue;

			WWW www = new WWW(urls[i]);

			yield return www;

			if( www.error == null )
			{
				SetPhoto(www.texture, gameMgr);
				yield break;
			}
			Debug.Log("UIPhoto: " + urls[i] + " " + www.error);
		}

		m_bLoaded = true;
	}

	/// <summary>
	/// A guest plays for a built-in picture of the chosen gender (0 female, 1 male).
	/// </summary>
	public void ShowRandomImage( int gender, GameMgr gameMgr )
	{
		string strImg = "Game/tex/guest/" + gender + "/" + Random.Range(0, MAX_GUEST_IMG_COUNT);

		SetPhoto(Resources.Load(strImg) as Texture2D, gameMgr);
	}

	void SetPhoto( Texture2D tex, GameMgr gameMgr )
	{
		gameMgr.m_texPhoto = tex;

		m_imgPhoto.SetTexture(tex);
		m_imgPhoto.SetColor(new Color(1.0f, 1.0f, 1.0f, PHOTO_ALPHA));
		m_imgHeart.Hide(false);

		m_bLoaded = true;
	}

	public void HideHeart()
	{
		m_imgHeart.Hide(true);
	}

	/// <summary>
	/// The fade starts at the next DoUpdate.
	/// </summary>
	public void FadeIn()
	{
		m_bFade = true;
		m_fadeStartTime = -1.0f;
	}

	/// <summary>
	/// Returns true once the photo is loaded and no fade is running.
	/// </summary>
	public bool DoUpdate( float curTime )
	{
		if( m_bLoaded == false )	return false;

		if( m_bFade )
		{
			if( m_fadeStartTime < 0f )	m_fadeStartTime = curTime;

			float fRatio = (curTime - m_fadeStartTime) / FADE_TIME;

			if( fRatio >= 1f )
			{
				fRatio = 1f;
				m_bFade = false;
			}
			m_imgPhoto.SetColor(new Color(1.0f, 1.0f, 1.0f, PHOTO_ALPHA + (1f - PHOTO_ALPHA) * fRatio));
		}

		return m_bFade == false;
	}
}
