/// <summary>
/// A question for the operator: its kind (CodeTable QNA), title and text.
/// </summary>
public class QnAInfo
{
	public int m_code;
	public string m_strTitle = string.Empty;
	public string m_strContent = string.Empty;

	public void Init()
	{
		m_code = 0;
		m_strTitle = string.Empty;
		m_strContent = string.Empty;
	}
}
