/// <summary>
/// A profile's rating: the average given (0 to 10) and how many members gave one.
/// </summary>
public class ProfileGradeInfo
{
	public float m_grade;
	public int m_participatedNum;
}
