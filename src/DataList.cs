/*
 * Short x/y coordinate pairs compared by value, plus a list that keeps each coordinate pair at
 * most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Position {
	public short m_x;
	public short m_y;
	
	public Position(){
			m_x = -1;
			m_y = -1;
	}	
	
	public Position(short x, short y){
			m_x = x;
			m_y = y;
	}
	
	public void Set(short x, short y){
			m_x = x;
			m_y = y;
	}
	
	/// <summary>
	/// Compares coordinates rather than references, so two separate (3, 4) objects are equal;
	/// Equals and GetHashCode are not overridden.
	/// </summary>
	public static bool operator == (Position a, Position b) {
		if(a.m_x == b.m_x && a.m_y == b.m_y)
			return true;
		return false;
	}

	public static bool operator != (Position a, Position b) {
		if(a.m_x == b.m_x && a.m_y == b.m_y)
			return false;
		return true;	
	}
}

public class PositionList {
	
	public List<Position> m_list = new List<Position>();
	
	public PositionList(){}

	public void Clear()
	{
		m_list.Clear();
	}

	public int GetCount()
	{
		return m_list.Count;
	}

	public int Find(Position pos)
	{
		int count = m_list.Count;

		for(int i = 0; i < count; ++i) {
			if(m_list[i] == pos)
				return i;
		}
		
		return -1;			
	}

	public void Add(Position pos)
	{
		// Find uses the value operator, so adding another (3, 4) is ignored; each Add scans the
		// whole list.
		if(Find(pos) >= 0)
			return;

		m_list.Add(pos);
	}
	
	public void Add(short x, short y)
	{
		Position pos = new Position(x, y);
		
		Add(pos);
	}

	public Position GetAt( int seq )
	{
		// No bounds check; a bad index throws.
		return m_list[seq];
	}
}
