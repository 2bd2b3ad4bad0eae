using UnityEngine;

/// <summary>
/// One block of the round (prefab Game/pref/prefBlock): its grid index, type and move. A tap on it
/// goes to BlockMgr.OnClickBlock.
/// </summary>
public class Block : MonoBehaviour
{
	public PackedSprite	m_img;
	public Animation	m_aniLight;

	public short	m_x;
	public short	m_y;
	public int		m_type;

	BlockMgr	m_blockMgr;

	bool		m_bMove = false;
	float		m_startTime;
	float		m_moveTime;
	Vector3		m_posStart;
	Vector3		m_posEnd;

	public void Init( BlockMgr blockMgr, int type )
	{
		m_blockMgr = blockMgr;
		SetType(type);
	}

	/// <summary>
	/// The object is named after its column and row, e.g. "block_3_5".
	/// </summary>
	public void SetIndex( short x, short y )
	{
		m_x = x;
		m_y = y;
		gameObject.name = "block_" + x + "_" + y;
	}

	public void SetType( int type )
	{
		m_type = type;
		m_img.PlayAnim(type);
	}

	public void Blink()
	{
		m_aniLight.Play("Blink");
	}

	/// <summary>
	/// Held at posStart until startTime (game clock), then falls to posEnd in moveTime seconds.
	/// </summary>
	public void Move( Vector3 posStart, Vector3 posEnd, float startTime, float moveTime )
	{
		m_posStart = posStart;
		m_posEnd = posEnd;
		m_startTime = startTime;
		m_moveTime = moveTime;
		m_bMove = true;
	}

	/// <summary>
	/// Returns true while the block is still moving or waiting to move.
	/// </summary>
	public bool DoUpdate( float curTime )
	{
		if( m_bMove == false )	return false;

		float fRatio = (curTime - m_startTime) / m_moveTime;

		if( fRatio < 0f )
		{
			transform.localPosition = m_posStart;
			return true;
		}

		if( fRatio >= 1f )
		{
			transform.localPosition = m_posEnd;
			m_bMove = false;
			return false;
		}

		// Accelerates like a fall.
		fRatio *= fRatio;
		transform.localPosition = m_posStart * (1f - fRatio) + m_posEnd * fRatio;
		return true;
	}

	void OnMouseDown()
	{
		m_blockMgr.OnClickBlock(this);
	}
}
