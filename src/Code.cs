/// <summary>
/// One entry of a CodeTable list.
/// </summary>
public class Code
{
	public int m_code;
	public string m_desc;

	public Code(int code, string desc)
	{
		m_code = code;
		m_desc = desc;
	}
}
