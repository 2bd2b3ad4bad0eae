using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The block grid of one round, on the scene object "_Manager". Blocks fill MAX_X columns from the
/// bottom row up; a tap on a block breaks its group of two or more adjacent blocks of one type,
/// then the blocks above fall into the gaps and GameMgr.ContinueGame is called.
/// </summary>
public class BlockMgr : MonoBehaviour
{
	const int	MAX_X = IntroBlock.MAX_INTRO_BLOCK_X;
	const int	MAX_BLOCK_TYPE = 5;

	const float	ARRANGE_MOVE_TIME = 0.5f;
	const float	FALL_TIME_PER_ROW = 0.05f;
	const float	BREAK_GAP = 0.03f;
	const float	BOMB_GAP = 0.02f;
	const float	BOMB_DELAY = 0.5f;

	Transform	m_transLayer;
	GameMgr		m_gameMgr;

	int			m_blockCount;
	int			m_maxY;
	Block[,]	m_grid;

	bool		m_bClickable = false;
	bool		m_bMoving = false;
	bool		m_bWaitContinue = false;
	float		m_continueTime;

	public void Init( Transform transLayer, GameMgr gameMgr, int count )
	{
		m_transLayer = transLayer;
		m_gameMgr = gameMgr;
		m_blockCount = count;
		m_maxY = (count + MAX_X - 1) / MAX_X;
		m_grid = new Block[MAX_X, m_maxY];
	}

	/// <summary>
	/// Creates the blocks with random types, waiting above the grid for DoFirstArrage.
	/// </summary>
	public void CreateGame()
	{
		GameObject pref = Resources.Load("Game/pref/prefBlock") as GameObject;

		for( int i = 0; i < m_blockCount; i ++ )
		{
			short x = (short)(i % MAX_X);
			short y = (short)(i / MAX_X);

			GameObject go = Instantiate(pref) as GameObject;
			go.transform.parent = m_transLayer;
			go.transform.localPosition = IntroBlockPosition.GetBlockStartPosition(x);

			Block block = go.GetComponent<Block>();
			block.Init(this, Random.Range(0, MAX_BLOCK_TYPE));
			SetBlock(block, x, y);
		}
	}

	/// <summary>
	/// Drops the blocks in as a wave from the bottom-left, one step of gap/2 per column or row.
	/// </summary>
	public void DoFirstArrage( float startTime, float gap )
	{
		foreach( Block block in GetBlocks() )
		{
			block.Move(IntroBlockPosition.GetBlockStartPosition(block.m_x), IntroBlockPosition.GetBlockPosition(block.m_x, block.m_y),
				startTime + (block.m_x + block.m_y) * gap * 0.5f, ARRANGE_MOVE_TIME);
		}
		m_bMoving = true;
	}

	/// <summary>
	/// Runs every frame from GameMgr.Update, before ProcInit too (no grid yet).
	/// </summary>
	public void DoUpdate( float curTime )
	{
		if( m_grid == null )	return;

		bool bMoving = false;

		foreach( Block block in m_grid )
		{
			if( block != null && block.DoUpdate(curTime) )	bMoving = true;
		}
		m_bMoving = bMoving;

		// A break hands back to GameMgr once its effect and the fall are over, unless time ran out.
		if( m_bWaitContinue && bMoving == false && curTime >= m_continueTime )
		{
			m_bWaitContinue = false;

			if( m_gameMgr.m_uiTimer.IsRunning() )	m_gameMgr.ContinueGame();
		}
	}

	public void SetClickable( bool bClickable )
	{
		m_bClickable = bClickable;
	}

	/// <summary>
	/// The input lock (a break, time over, the bomb popup) and the pause popup lie in front of the
	/// blocks and take the tap.
	/// </summary>
	public void OnClickBlock( Block block )
	{
		if( m_bClickable == false || m_bMoving || m_bWaitContinue )	return;
		if( m_gameMgr.m_goInputLock.activeSelf || m_gameMgr.m_popupPause.gameObject.activeSelf )	return;

		PositionList list = GetGroup(block);

		if( list.GetCount() < 2 )	return;

		float curTime = m_gameMgr.CurrentTime;

		RemoveBlocks(list);

		// The first position is the tapped block, where the combo shows.
		m_gameMgr.BreakBlock(list, BREAK_GAP, true, list.GetAt(0));

		m_continueTime = curTime + list.GetCount() * BREAK_GAP;
		m_bWaitContinue = true;

		Fall(m_continueTime);
	}

	public bool CanContinueable()
	{
		foreach( Block block in GetBlocks() )
		{
			if( IsSame(block.m_x + 1, block.m_y, block.m_type) || IsSame(block.m_x, block.m_y + 1, block.m_type) )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Deals the remaining blocks' types out again in a random order; the blocks stay in place.
	/// </summary>
	public void Reshuffle()
	{
		List<Block> blocks = GetBlocks();

		for( int i = blocks.Count - 1; i > 0; i -- )
		{
			int j = Random.Range(0, i + 1);
			int type = blocks[i].m_type;

			blocks[i].SetType(blocks[j].m_type);
			blocks[j].SetType(type);
		}
	}

	public void BlinkRandom()
	{
		List<Block> blocks = GetBlocks();

		if( blocks.Count > 0 )	blocks[Random.Range(0, blocks.Count)].Blink();
	}

	/// <summary>
	/// Breaks every remaining block as a bomb and returns how long the bomb effect takes.
	/// </summary>
	public float ClearRemainBlock()
	{
		PositionList list = new PositionList();

		foreach( Block block in GetBlocks() )
		{
			list.Add(block.m_x, block.m_y);
		}

		RemoveBlocks(list);

		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BOMB_0);

		m_gameMgr.BreakBlock(list, BOMB_GAP, false, null, BOMB_DELAY);

		return BOMB_DELAY + list.GetCount() * BOMB_GAP;
	}

	void SetBlock( Block block, short x, short y )
	{
		m_grid[x, y] = block;
		block.SetIndex(x, y);
	}

	List<Block> GetBlocks()
	{
		List<Block> blocks = new List<Block>();

		foreach( Block block in m_grid )
		{
			if( block != null )	blocks.Add(block);
		}
		return blocks;
	}

	bool IsSame( int x, int y, int type )
	{
		if( x < 0 || x >= MAX_X || y < 0 || y >= m_maxY )	return false;

		return m_grid[x, y] != null && m_grid[x, y].m_type == type;
	}

	/// <summary>
	/// The tapped block and all blocks of its type joined to it side by side, nearest first.
	/// </summary>
	PositionList GetGroup( Block block )
	{
		PositionList list = new PositionList();
		list.Add(block.m_x, block.m_y);

		// The list grows while it is walked; Add skips positions already in it.
		for( int i = 0; i < list.GetCount(); i ++ )
		{
			short x = list.GetAt(i).m_x;
			short y = list.GetAt(i).m_y;

			if( IsSame(x - 1, y, block.m_type) )	list.Add((short)(x - 1), y);
			if( IsSame(x + 1, y, block.m_type) )	list.Add((short)(x + 1), y);
			if( IsSame(x, y - 1, block.m_type) )	list.Add(x, (short)(y - 1));
			if( IsSame(x, y + 1, block.m_type) )	list.Add(x, (short)(y + 1));
		}
		return list;
	}

	void RemoveBlocks( PositionList list )
	{
		for( int i = 0; i < list.GetCount(); i ++ )
		{
			Position pos = list.GetAt(i);

			Destroy(m_grid[pos.m_x, pos.m_y].gameObject);
			m_grid[pos.m_x, pos.m_y] = null;
		}
	}

	/// <summary>
	/// Moves each column's blocks down over the gaps; they start falling at startTime.
	/// </summary>
	void Fall( float startTime )
	{
		bool bFall = false;

		for( short x = 0; x < MAX_X; x ++ )
		{
			short dest = 0;

			for( short y = 0; y < m_maxY; y ++ )
			{
				Block block = m_grid[x, y];

				if( block == null )	continue;

				if( y != dest )
				{
					m_grid[x, y] = null;
					block.Move(block.transform.localPosition, IntroBlockPosition.GetBlockPosition(x, dest), startTime, (y - dest) * FALL_TIME_PER_ROW);
					SetBlock(block, x, dest);
					bFall = true;
				}
				dest ++;
			}
		}

		if( bFall )	Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_DROP_0 + Random.Range(0, 2));
	}
}
