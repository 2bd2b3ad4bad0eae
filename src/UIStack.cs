/*
 * UIPopup is the popup base class: it defines z offsets for stacked and loading popups, a stored
 * close callback and an overridable escape handler. UIStack wraps a Stack of popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;	// Stack

public class UIPopup : MonoBehaviour
{
	// z offsets of popups opened above this one, and of its loading popup
	public const float _POPUP_UP_POS = -10f;
	public const float _POPUP_LOADING_POS = -20f;

	public delegate void delPopupClosed();
	public UIPopup.delPopupClosed m_delClose;
	
	public void SetCloseDel(UIPopup.delPopupClosed del)
	{
		m_delClose = del;
	}
	
	public virtual void OnEscape()
	{
	}		
}

public class UIStack
{		
	private Stack<UIPopup> m_stack = new Stack<UIPopup>();

	public void Clear()
	{
		m_stack.Clear();
	}
	
	public void Push( UIPopup popup)
	{		
		m_stack.Push( popup);
	}
	
	public UIPopup Pop()
	{		
		// An empty stack returns null here, where Stack.Pop would throw InvalidOperationException.
		if( m_stack.Count == 0)
		{
			return null;
		}
		return m_stack.Pop();
	}
	
	public UIPopup Peek()
	{		
		if( m_stack.Count == 0)
		{
			return null;
		}
		return m_stack.Peek ();
	}
}
