/*
 * Checks the shared maintenance info. When maintenance is on, it fills in the start and end times,
 * shows this object and plays the open animation. The returned bool tells the caller whether to
 * stop.
 */
using UnityEngine;

public class PopupServerMaintenance : MonoBehaviour
{
	public SpriteText m_txtTime;
	public GameObject m_goPopup;

	private GlobalMgr m_global;

	public bool IsInMaintenance()
	{
		m_global = GlobalMgr.instance;

		if (m_global.m_serverMaintenanceInfo.m_isInMaintenance == true)
		{
			m_txtTime.Text = "< "+
							 Tools.GetFullDateTimeFormat(m_global.m_serverMaintenanceInfo.m_startTime) + "  ~\n" +
							 "                "+ Tools.GetFullDateTimeFormat(m_global.m_serverMaintenanceInfo.m_endTime) +" >";

			m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
			gameObject.SetActive(true);

			m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");

			return true;
		}

		return false;
	}
}
