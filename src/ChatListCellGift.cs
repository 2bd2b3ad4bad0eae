/*
 * Chat row variant that shows only the message text of the Chat passed to Set, in m_text.
 */
using UnityEngine;

public class ChatListCellGift : ChatListCell 
{
    public SpriteText m_text;

    private Chat m_chat;

    public void Set(Chat chat)
    {
        m_chat = chat;

        m_text.Text = m_chat.m_strChat;
    }
}
