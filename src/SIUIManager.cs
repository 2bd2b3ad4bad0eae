/*
 * Stores a reference resolution of 480 by 800; its Unity callbacks are empty.
 */
using UnityEngine;

public class SIUIManager : MonoBehaviour 
{
	public Vector2 m_standardResolution = new Vector2(480,800);
	void Awake ()
	{
	}
	
	void Start () 
	{
			
	}
	
	void Update () 
	{
	
	}
}
