/*
 * Moves one falling block of the intro from a start position to a target over half a second,
 * starting at a given time. Set picks the sprite frame and arms the move, and Update then drives
 * Ani each frame until the block lands.
 */
using UnityEngine;

public class IntroBlock : MonoBehaviour 
{
	public const int MAX_INTRO_BLOCK_X = 8;
	public PackedSprite m_img;

	/// <summary>
	/// Eight values, one per column, which matches MAX_INTRO_BLOCK_X.
	/// </summary>
	public static readonly int[] INTRO_BLOCK_Y = { 5, 4, 3, 2, 1, 3, 4, 5 };

	private bool m_bAni = false;
	private float m_startTime;
	private Vector3 m_posStart;
	private Vector3 m_posEnd;
	private Transform m_transform;
	private Vector3 m_posCur = new Vector3();

	/// <summary>
	/// Set must run before Ani, because it caches the transform that Ani writes to. startTime is in
	/// Time.time seconds and may lie in the future to stagger blocks.
	/// </summary>
	public void Set(int type, Vector3 startPos, Vector3 endPos, float startTime) 
	{
		m_img.PlayAnim(AutoSpriteBase.PlayType.DISABLE, type);
		m_bAni = true;
		m_startTime = startTime;
		m_posStart = startPos;
		m_posEnd = endPos;
		m_transform = transform;
	}

	void Update()
	{
		if(m_bAni) 
		{
			Ani();
		}
	}

	public void Ani() 
	{
		float curTime = Time.time;
		// The ratio runs from 0 to 1 over 0.5 s. Before startTime it is negative and the block is
		// held at the start.
		float fRatio = (curTime - m_startTime) / 0.5f;

		if(fRatio < 0f) 
		{
			m_transform.localPosition = m_posStart;
			return;
		}

		if(fRatio > 1f) 
		{
			m_transform.localPosition = m_posEnd;
			m_bAni = false;
			return;
		}

		// The curve eases in. For a ratio of 0 it gives -0.05, for 0.5 it gives 0.223, and for 1
		// it gives 1.042, just past the end. The check above then snaps the block to m_posEnd.
		fRatio *= 1.045f;
		fRatio = fRatio*fRatio - 0.05f;

		// Only x and y are interpolated. z is forced to the shared block plane.
		m_posCur.Set(m_posEnd.x * fRatio + m_posStart.x * (1-fRatio), m_posEnd.y * fRatio + m_posStart.y * (1-fRatio), IntroBlockPosition.POS_Z);
		m_transform.localPosition = m_posCur;
	}
}
