/*
 * Grades a break by its block count and keeps a tally per grade. DoJudge gives the grade and
 * score, and AddJudge counts the grade, so grades must be 0 to 3.
 */
using UnityEngine;

public class Judge
{
	public const int JUDGE_NONE = -1;
	public const int JUDGE_0 = 0;
	public const int JUDGE_1 = 1;
	public const int JUDGE_2 = 2;
	public const int JUDGE_3 = 3;
	public const int MAX_JUDGE = 4;
	
	public int[] m_count = new int[MAX_JUDGE];
	
	public Judge() {}
	
	public void Clear()
	{
		for( int i = 0; i < MAX_JUDGE; i ++ )
		{
			m_count[i] = 0;
		}
	}
	
	public void AddJudge( int judge )
	{
		m_count[judge] ++;
	}
	
	static readonly int[] JUDGE_STANDARD = new int[]{0, 4, 8, 12};

	public static void DoJudge(int breakCount, bool bClear, out int judge, out int score)
	{
		judge = 0;
		
		for( int i = MAX_JUDGE - 1; i >= 0; i -- )
		{
			// Picks the highest grade whose threshold is exceeded: 9 blocks beats 8, giving 2,
			// while 4 or fewer blocks, or 0, give 0.
			if( breakCount > JUDGE_STANDARD[i] )
			{
				judge = i;
				break;
			}
		}
		
		// Cleared blocks score 250 each; otherwise 3 blocks give (81 + 3 + 10) times 29 = 2726.
		if (bClear == true)
			score = 250 * breakCount;
		else
			score = (9 * breakCount * breakCount + breakCount + 10) * 29;
	}
}
