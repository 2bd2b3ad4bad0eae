using UnityEngine;

/// <summary>
/// Base for the More sub-pages. Show does nothing by default.
/// </summary>
public class MoreUIMgr : UIPopup
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// MoreMgr calls this for every page each time the mode changes.
	/// </summary>
	public virtual void Show(bool bShow)
	{
	}
}
