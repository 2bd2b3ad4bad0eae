using UnityEngine;

/// <summary>
/// Record page; it only turns its GameObject on or off.
/// </summary>
public class UIRecordMgr : MoreUIMgr
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public override void Show(bool bShow)
	{
		gameObject.SetActive(bShow);

		if (bShow == false)
			return;
	}
}
