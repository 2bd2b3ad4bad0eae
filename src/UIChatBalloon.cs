using UnityEngine;
using System.Text;

/// <summary>
/// The speech balloon of one chat line (child "UIBalloon" of a ChatListCell): the text wrapped
/// into lines, the time, and the unread mark. Its size follows the text.
/// </summary>
public class UIChatBalloon : MonoBehaviour
{
	const int LINE_CHAR = 14;
	const float CHAR_WIDTH = 0.18f;
	const float LINE_HEIGHT = 0.32f;
	const float MARGIN = 0.3f;

	public PackedSprite m_bg;
	public SpriteText m_txtChat;
	public SpriteText m_txtTime;
	public SpriteText m_txtRead;

	/// <summary>
	/// Gives back the balloon's size: up to LINE_CHAR characters a line, one LINE_HEIGHT a line.
	/// </summary>
	public void Set(Chat chat, out float width, out float height)
	{
		string str = (chat.m_strChat == null) ? string.Empty : chat.m_strChat;
		int lineCount = Mathf.CeilToInt(str.Length / (float)LINE_CHAR);
		if (lineCount < 1)
		{
			lineCount = 1;
		}

		width = ((str.Length < LINE_CHAR) ? str.Length : LINE_CHAR) * CHAR_WIDTH + MARGIN;
		height = lineCount * LINE_HEIGHT + MARGIN;

		// Frame 0 is my balloon, frame 1 the other member's.
		m_bg.PlayAnim(0, chat.m_state - 1);
		m_bg.SetSize(width, height);

		UpdateChat(chat);
	}

	public void UpdateChat(Chat chat)
	{
		m_txtChat.Text = Wrap(chat.m_strChat);
		m_txtTime.Text = chat.m_dateTime.ToString("HH:mm");

		UpdateReadCount(chat);
	}

	/// <summary>
	/// Shows the unread count while the message is unread, nothing once it is read.
	/// </summary>
	public void UpdateReadCount(Chat chat)
	{
		m_txtRead.Text = (chat.m_readCount > 0) ? chat.m_readCount.ToString() : string.Empty;
	}

	static string Wrap(string str)
	{
		if (str == null)
		{
			return string.Empty;
		}

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < str.Length; i += LINE_CHAR)
		{
			if (i > 0)
			{
				sb.Append('\n');
			}
			sb.Append(str.Substring(i, (str.Length - i < LINE_CHAR) ? str.Length - i : LINE_CHAR));
		}
		return sb.ToString();
	}
}
