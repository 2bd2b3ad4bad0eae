/*
 * Holds a screen-location tag for a UI object, chosen from eight anchor values or
 * UI_LOCATION_NONE, which is the default.
 */
using UnityEngine;

public class SIUI : MonoBehaviour {
	public enum UI_LOCATION
	{	
		UI_LOCATION_NONE = -1,	
		UI_LOCATION_LEFT_TOP = 0,
		UI_LOCATION_CENTER_TOP = 1,
		UI_LOCATION_RIGHT_TOP = 2,
		UI_LOCATION_LEFT_MID = 3,
		UI_LOCATION_RIGHT_MID = 4,
		UI_LOCATION_LEFT_BOTTOM = 5,
		UI_LOCATION_CENTER_BOTTOM = 6,
		UI_LOCATION_CENTER_RIGHT = 7,
	}
	public UI_LOCATION m_locationType = UI_LOCATION.UI_LOCATION_NONE;
	
}
