using UnityEngine;
using System.Collections;

/// <summary>
/// Fades every sprite under a target in or out over a given time, by the alpha of their colour.
/// </summary>
public class FadeEffector : MonoBehaviour
{
	public void FadeIn(Transform target, float aniTime)
	{
		StopAllCoroutines();
		StartCoroutine(Fade(target, 0f, 1f, aniTime));
	}

	public void FadeOut(Transform target, float aniTime)
	{
		StopAllCoroutines();
		StartCoroutine(Fade(target, 1f, 0f, aniTime));
	}

	protected IEnumerator Fade(Transform target, float from, float to, float aniTime)
	{
		SpriteRoot[] sprites = target.GetComponentsInChildren<SpriteRoot>();
		for (float time = 0f; time < aniTime; time += Time.deltaTime)
		{
			SetAlpha(sprites, from + (to - from) * (time / aniTime));
			yield return null;
		}
		SetAlpha(sprites, to);
	}

	void SetAlpha(SpriteRoot[] sprites, float alpha)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] != null)
			{
				sprites[i].SetColor(new Color(1f, 1f, 1f, alpha));
			}
		}
	}
}
