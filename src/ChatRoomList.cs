/*
 * Keeps the list of chat rooms. Set builds them from a chatting_room_info element, turning each
 * CHATTING_ROOM_INFO child into a new ChatRoom. Sort orders the rooms by last message time through
 * ChatRoomSortDesc.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class ChatRoomList
{
    public List<ChatRoom> m_list = new List<ChatRoom>();

    ChatRoomSortDesc m_sort = new ChatRoomSortDesc();

    public void Clear()
    {
        m_list.Clear();
    }

    public int GetCount() { return m_list.Count; }
    /// <summary>
    /// Unlike ChatList.GetAt there is no range check, so an invalid seq throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ChatRoom GetAt(int seq) { return m_list[seq]; }

    public void AddRoom(ChatRoom obj)
    {
        m_list.Add(obj);
    }

    public void Sort()
    {
        m_list.Sort(m_sort);
    }

    public void Remove(ChatRoom obj)
    {
        m_list.Remove(obj);
    }

    /// <summary>
    /// Rooms are appended without checking for an existing m_roomNo, so loading the same data twice
    /// without Clear yields duplicate rooms.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        ChatRoom roomInfo;

        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "chatting_room_info":
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            switch (node1.Name)
                            {
                                case "CHATTING_ROOM_INFO":
                                    {
                                        roomInfo = new ChatRoom();
                                        // Both flags are true, so every field, including user_no,
                                        // is taken from this first read.
                                        roomInfo.Set(node1.ChildNodes, true, true);
                                        AddRoom(roomInfo);
                                     }
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
    }
};

/// <summary>
/// Used by ChatRoomList.Sort. List.Sort is not stable, so rooms with equal last times may change
/// relative order.
/// </summary>
public class ChatRoomSortDesc : IComparer<ChatRoom>
{
    /// <summary>
    /// Returns 1 when a is later, so List.Sort puts later times after earlier ones. Equal times
    /// yield 0.
    /// </summary>
    public int Compare(ChatRoom a, ChatRoom b)
    {
        if (a.m_lastChatTime > b.m_lastChatTime)
        {
            return 1;
        }
        else if (a.m_lastChatTime == b.m_lastChatTime)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
}
