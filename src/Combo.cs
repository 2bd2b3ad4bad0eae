using UnityEngine;

/// <summary>
/// Counts breaks that follow one another within COMBO_TIME seconds of game time.
/// </summary>
public class Combo
{
	const float COMBO_TIME = 2.0f;

	/// <summary>
	/// Score weight by combo count; counts past the end use the last weight.
	/// </summary>
	static readonly float[] COMBO_WEIGHT = new float[]{1.0f, 1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f};

	int		m_combo = 0;
	float	m_lastTime;

	public Combo() {}

	/// <summary>
	/// Called at each break; returns the combo count, 1 for a break that starts a new chain.
	/// </summary>
	public int CheckCombo( float time )
	{
		if( m_combo > 0 && time - m_lastTime <= COMBO_TIME )	m_combo ++;
		else													m_combo = 1;

		m_lastTime = time;

		return m_combo;
	}

	public static float GetComboWeight( int combo )
	{
		if( combo >= COMBO_WEIGHT.Length )	combo = COMBO_WEIGHT.Length - 1;

		return COMBO_WEIGHT[combo];
	}
}
