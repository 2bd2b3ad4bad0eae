// Stand-in for the UI kit's controls (EZ GUI style), global namespace. A tap (the engine's
// OnMouseUpAsButton) on a control that is neither hidden nor disabled first advances a toggle's
// state, then calls methodToInvoke by name on scriptWithMethodToInvoke (when that is not set, on
// the nearest script up the parent chain that has the method), then the value-changed delegates.
// While the scene's UIManager object is inactive (input turned off), taps are ignored.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public interface IUIObject
{
}

public interface IUIListObject : IUIObject
{
}

public delegate void EZValueChangedDelegate(IUIObject obj);

// The kit's input manager: turning its object off turns the controls' input off.
public class UIManager : MonoBehaviour
{
	private static readonly List<UIManager> s_all = new List<UIManager>();

	private void Awake()
	{
		s_all.Add(this);
	}

	public static bool InputBlocked
	{
		get
		{
			s_all.RemoveAll(m => m == null);
			return s_all.Count > 0 && !s_all.Exists(m => m.gameObject.activeInHierarchy);
		}
	}
}

public abstract class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	protected EZValueChangedDelegate m_changeDelegate;

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		m_changeDelegate += del;
	}

	protected virtual bool IsEnabledForInput()
	{
		return !m_hidden;
	}

	protected virtual void OnTapped()
	{
	}

	private void OnMouseUpAsButton()
	{
		if (!IsEnabledForInput() || UIManager.InputBlocked)
		{
			Debug.Log("(tap ignored: " + name + (UIManager.InputBlocked ? ": input is off)" : " is hidden or disabled)"));
			return;
		}
		OnTapped();
		if (!string.IsNullOrEmpty(methodToInvoke))
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MonoBehaviour target = scriptWithMethodToInvoke;
			for (Transform t = transform; target == null && t != null; t = t.parent)
			{
				foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
				{
					if (!(mb is SpriteRoot) && mb.GetType().GetMethod(methodToInvoke, flags, null, new System.Type[0], null) != null)
					{
						target = mb;
						break;
					}
				}
			}
			MethodInfo m = target == null ? null : target.GetType().GetMethod(methodToInvoke, flags, null, new System.Type[0], null);
			if (m == null)
				Debug.LogError("(tap on " + name + ": no method " + methodToInvoke + ")");
			else
			{
				try
				{
					m.Invoke(target, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
		}
		if (m_changeDelegate != null)
			m_changeDelegate(this);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED,
		FOCUSED
	}

	private CONTROL_STATE m_state = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return m_state; }
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_state = s;
	}

	protected override bool IsEnabledForInput()
	{
		return base.IsEnabledForInput() && m_state != CONTROL_STATE.DISABLED;
	}
}

public class UIListItem : UIButton, IUIListObject
{
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int stateCount = 2;
	private int m_state;

	public int StateNum
	{
		get { return m_state; }
	}

	public void SetState(int s)
	{
		m_state = s;
	}

	public void SetToggleState(int s)
	{
		m_state = s;
	}

	protected override void OnTapped()
	{
		m_state = (m_state + 1) % stateCount;
	}
}

// A drag is given by the player as the message Slide(value), value from 0 to 1.
public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;
	private float m_value;
	private bool m_set;

	public float Value
	{
		get { return m_set ? m_value : defaultValue; }
		// A change calls the value-changed delegate, as the kit does.
		set
		{
			float prev = Value;
			m_value = Mathf.Clamp01(value);
			m_set = true;
			if (m_value != prev && m_changeDelegate != null)
				m_changeDelegate(this);
		}
	}

	private void Slide(float value)
	{
		if (IsEnabledForInput())
			Value = value;
	}
}
