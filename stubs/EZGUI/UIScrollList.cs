// Stand-in for the UI kit's scroll list (EZ GUI style), global namespace: its items are the
// children of the list's object, in order.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea = new Vector2(6f, 8f);
	public float scrollPosition;
	private readonly List<GameObject> m_items = new List<GameObject>();

	// Instantiates the prefab under the list and returns its list item.
	public UIListItem CreateItem(GameObject prefab)
	{
		return CreateItem(prefab, m_items.Count);
	}

	public UIListItem CreateItem(GameObject prefab, int position)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Insert(go, position);
		return go.GetComponent<UIListItem>();
	}

	public void AddItem(GameObject item)
	{
		Insert(item, m_items.Count);
	}

	public void AddItem(IUIListObject item)
	{
		Insert(((Component)item).gameObject, m_items.Count);
	}

	private void Insert(GameObject go, int position)
	{
		go.transform.SetParent(transform, false);
		m_items.RemoveAll(i => i == null);
		m_items.Insert(Mathf.Clamp(position, 0, m_items.Count), go);
	}

	public void ClearList(bool destroy)
	{
		foreach (GameObject go in m_items)
		{
			if (go == null)
				continue;
			if (destroy)
				Object.Destroy(go);
			else
				go.transform.SetParent(null, true);
		}
		m_items.Clear();
	}

	public void ScrollListTo(float pos)
	{
		scrollPosition = pos;
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		int index = m_items.IndexOf(((Component)item).gameObject);
		scrollPosition = m_items.Count > 1 ? index / (float)(m_items.Count - 1) : 0f;
	}

	public void SetupCameraAndSizes()
	{
	}
}
