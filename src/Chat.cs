/*
 * Turns server chat XML into Chat records and keeps them in a ChatList, keyed by m_chatIndex.
 * ChatList.Set walks sibling nodes and builds a Chat from each CHATTING_INFO element's children.
 * InsertUpdateChat then replaces any entry with the same index in place, or appends the Chat if
 * the index is new. Reloading overlapping pages therefore refreshes existing messages instead of
 * duplicating them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class Chat 
{
    public const int CHAT_PAGE_COUNT = 20;

    public const int CHATTER_MINE = 0;
    public const int CHATTER_OTHER = 1;
    public const int MAX_CHATTER = 2;

    public const int MESSAGE_TYPE_NORMAL = 0;
    public const int MESSAGE_TYPE_CANDY_GIFT = 1;

    public int m_chatIndex;
    /// <summary>
    /// Stays at MinValue when no message_datetime child is present.
    /// </summary>
    public DateTime m_dateTime = DateTime.MinValue;
    public int m_state;
    public string m_strChat;
    public int m_readCount;

    // 0 : normal, 1: candy gift
    public int m_messageType;

    /// <summary>
    /// Tags not listed are ignored, and a repeated tag overwrites the earlier value. DateTime.Parse
    /// throws on an unparseable message_datetime, which stops the fields after it from being read.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        foreach ( XmlNode node in nodes )
        {
            switch ( node.Name )
            {
                case "message_seq_no":
                    m_chatIndex = Tools.GetIntVal(node);
                    break;
                case "state":
                    m_state = Tools.GetIntVal(node);
                    break;
                case "message":
                    m_strChat = Tools.GetStringVal(node);
                    break;
                case "message_datetime":
                    m_dateTime = DateTime.Parse(Tools.GetStringVal(node));
                    break;
                case "unread_state":
                    m_readCount = Tools.GetIntVal(node);
                    break;
                case "extra_info":
                    m_messageType = Tools.GetIntVal(node);
					break;
            }
        }
    }
}

public class ChatList
{
    public List<Chat> m_list = new List<Chat>();

    public int GetCount() { return m_list.Count; }
    /// <summary>
    /// Returns null for an out-of-range seq instead of throwing; for example, seq 5 on a five-item
    /// list gives null.
    /// </summary>
    public Chat GetAt(int seq)
    {
        if (seq < 0 || seq >= m_list.Count)
        {
            return null;
        }

        return m_list[seq];
    }

    public void Clear()
    {
        m_list.Clear();
    }

    public bool IsExist(Chat obj)
    {
        for (int i = m_list.Count - 1; i >= 0; i--)
        {
            if (m_list[i].m_chatIndex == obj.m_chatIndex)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans from the end. On a matching m_chatIndex, the new object takes the old one's position,
    /// so list order stays as first inserted and is not sorted by index. With no match, the object
    /// is appended.
    /// </summary>
    public void InsertUpdateChat(Chat obj)
    {
        for (int i = m_list.Count - 1; i >= 0; i--)
        {
            if (m_list[i].m_chatIndex == obj.m_chatIndex)
            {
                m_list[i] = obj;
                return;
            }
        }

        m_list.Add(obj);
    }

    public void Set(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "CHATTING_INFO":
                    {
                        Chat obj = new Chat();
                        obj.Set(node.ChildNodes);

                        InsertUpdateChat(obj);
                        break;
                    }
            }
        }
    }
    
};
