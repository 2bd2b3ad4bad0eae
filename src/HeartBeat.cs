/*
 * Sends a heartbeat through ClientMgr each interval while StartBeat has enabled it, checking the
 * clock every frame. A failed beat with one specific error code logs out, stops beating and shows
 * a popup whose answer clears scene history and loads Intro.
 */
using UnityEngine;

public class HeartBeat : MonoBehaviour {

	public static readonly string	GO_NAME = "HEART_BEATER";

	bool			m_bInWork;
	/// <summary>
	/// Starts at 0, so the first check after StartBeat beats at once.
	/// </summary>
	float			m_nextBeatTime;

	GlobalMgr		m_global;
	ClientMgr		m_client;

	void Start() {

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr ();

		gameObject.name = GO_NAME;
		transform.position = new Vector3 (0.0f, 0.0f, -10000.0f);
		DontDestroyOnLoad (gameObject);	// 이제 사라지지 않는다. 전 씬에서 납치해 간다.
	}
	
	// Update is called once per frame
	void Update () {
		Check ();
	}

	void Check() {
		if (!m_bInWork)
			return;

		float nowTime = Time.time;
		if (m_nextBeatTime > nowTime)
			return;

		m_client.DoHeartBeat (OnResult);
		// OnResult reschedules again from the reply time: with an interval of 30, a beat sent at
		// 100 and answered at 102 next fires at 132.
		m_nextBeatTime = nowTime + Config.instance.HEART_BEAT_TIME;
	}

	public void OnResult(bool bSuccess, string strError) {
		if (!bSuccess) {
			string msg = ErrorMsg.instance.GetMsg(strError);
			Transform camTrans = m_global.GetCameraMgr().transform;
			switch(strError) {
			case "-9010110":
				Tools.Logout();
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, OnLogout, camTrans, 5.0f);
				m_bInWork = false;
				break;
			}
		}
		m_nextBeatTime = Time.time + Config.instance.HEART_BEAT_TIME;
	}

	public void OnLogout( UICommonPopupSmall.POPUP_ANSWER_TYPE answer ) {
		Tools.ShowPopupLoading (transform, -10.0f);
		m_global.ClearSceneHistory ();
		m_global.GoScene ("Intro");
	}

	public void PauseBeat() {
		m_bInWork = false;
		gameObject.SetActive (false);
	}

	public void StartBeat() {
		gameObject.SetActive (true);
		m_bInWork = true;
	}

}
