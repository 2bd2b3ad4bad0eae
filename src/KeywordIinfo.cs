/// <summary>
/// The answers to the four profile keyword questions.
/// </summary>
public class KeywordIinfo
{
	public string[] m_answer = new string[4];
}
