/*
 * Reads one question and answer from an FAQ row's children; other elements are ignored and missing
 * ones stay empty.
 */
using System.Xml;

public class FaQInfo
{
	public string m_strQ = string.Empty;
	public string m_strA = string.Empty;

	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
			case "question":
				m_strQ = Tools.GetStringVal(node);
				break;
			case "answer":
				m_strA = Tools.GetStringVal(node);
				break;
			}
		}
	}
}
