/*
 * Holds one 1:1 chat room: the other user's profile, the last-message summary, the unread count
 * and its messages, filled from server XML. Set reads each child element by name. The bFirst flag
 * gates the room number, profile fields, last message and timestamps, and bSetUserNo gates
 * user_no. chatting_info and unread_count are applied on every call. A later call with both flags
 * false therefore merges new messages and refreshes the unread count while leaving the other
 * fields as they were.
 */
using UnityEngine;
using System;
using System.Xml;

public class ChatRoom 
{
    public int m_roomNo;//회원 1:1 채팅 ( 키로 쓰인다.)
    public UserInfo m_otherUser = new UserInfo();

    public DateTime m_lastChatTime;
    public DateTime m_friendTime; // 친구가 된 날짜

    public string m_lastChat = string.Empty;
    public int m_unreadCount;

    public ChatList m_chatList = new ChatList();

    public void Set(XmlNodeList nodes, bool bFirst, bool bSetUserNo)
    {
        int intVal;

        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "room_seq_no":
                    if (bFirst)
                    {
                        intVal = Tools.GetIntVal(node);
                        // A zero room_seq_no leaves the previous m_roomNo in place.
                        if (intVal != 0)
                        {
                            m_roomNo = intVal;
                        }
                    }
                    break;
                case "user_no":
                    if (bSetUserNo)
                    {
                        m_otherUser.m_no = Tools.GetInt64Val(node);
                    }
                    break;
                case "user_id":
                    if (bFirst)
                    {
                        m_otherUser.m_ID = Tools.GetStringVal(node);
                    }
                    break;
                case "user_name":
                    if (bFirst)
                    {
                        m_otherUser.m_name = Tools.GetStringVal(node);
                    }
                    break;
                case "user_photo":
                    if (bFirst)
                    {
                        m_otherUser.m_photo = Tools.GetStringVal(node);
                    }
                    break;
                case "chatting_info":
                    // Hands the children to ChatList.Set, which merges by message index, so
                    // repeated calls accumulate messages.
                    m_chatList.Set(node.ChildNodes);
                    break;

                case "last_message":
                    if ( bFirst )
                    {
                        m_lastChat = Tools.GetStringVal(node);
                    }
                    break;
                case "last_datetime":
                    if ( bFirst )
                    {
                        // DateTime.Parse throws on a malformed string, and the nodes after it are
                        // then left unread.
                        m_lastChatTime = DateTime.Parse(Tools.GetStringVal(node));
                    }
                    break;
                case "unread_count":
                    m_unreadCount = Tools.GetIntVal(node);
                    break;
                case "friend_datetime":
					if ( bFirst )
                    {
                        m_friendTime = DateTime.Parse(Tools.GetStringVal(node));
                    }
                    break;
            }
        }
    }
};
