using UnityEngine;
using System.Collections;

/// <summary>
/// Blinks this object's sprites: fades in and out again and again, one cycle per StartAni time.
/// </summary>
public class FadeInOutLoop : FadeEffector
{
	/// <summary>
	/// Starts invisible.
	/// </summary>
	public void Init()
	{
		StopAni();
	}

	public void StartAni(float aniTime)
	{
		StopAllCoroutines();
		StartCoroutine(loop(aniTime * 0.5f));
	}

	public void StopAni()
	{
		FadeOut(transform, 0f);
	}

	IEnumerator loop(float halfTime)
	{
		while (true)
		{
			yield return StartCoroutine(Fade(transform, 0f, 1f, halfTime));
			yield return StartCoroutine(Fade(transform, 1f, 0f, halfTime));
		}
	}
}
