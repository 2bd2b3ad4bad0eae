using UnityEngine;

/// <summary>
/// Break and bomb effects in the FX layer, one per broken block, at the block's grid position.
/// </summary>
public class BlockFXMgr
{
	const float FX_TIME = 0.5f;

	Transform	m_transLayer;
	GameObject	m_prefFX;

	public BlockFXMgr() {}

	public void Init( Transform transLayer )
	{
		m_transLayer = transLayer;
		m_prefFX = Resources.Load("Game/pref/prefBlockFX") as GameObject;
	}

	public void Break( PositionList list, float sequentialGap )
	{
		Play(list, "Break", sequentialGap, 0.0f);
	}

	public void Bomb( PositionList list, float sequentialGap, float defaultGap )
	{
		Play(list, "Bomb", sequentialGap, defaultGap);
	}

	/// <summary>
	/// The i-th effect ends delay + i * gap + FX_TIME seconds from now.
	/// </summary>
	void Play( PositionList list, string clip, float gap, float delay )
	{
		for( int i = 0; i < list.GetCount(); i ++ )
		{
			Position pos = list.GetAt(i);

			GameObject go = Object.Instantiate(m_prefFX) as GameObject;
			go.name = "fx" + clip + "_" + pos.m_x + "_" + pos.m_y;
			go.transform.parent = m_transLayer;
			go.transform.localPosition = IntroBlockPosition.GetBlockPosition(pos.m_x, pos.m_y);
			go.GetComponent<Animation>().Play(clip);

			Object.Destroy(go, delay + i * gap + FX_TIME);
		}
	}
}
