/*
 * Runs the startup logo scene. It fades the logo in and plays the intro sound, then asks the
 * server for its info and checks for maintenance and app version. After that it fetches the popup
 * flags and loads the Intro scene. The flag fetch runs as a coroutine that stores three
 * PlayerPrefs strings and raises bDownLoadOk, and Update polls that flag and calls GoNextStep.
 * Every path through getShow that reaches the scene change first writes all three flags, using "0"
 * when offline, on a network error, or when the server result is not "1".
 */
using UnityEngine;
using System.Collections;


public class LogoMgr : UIPopup
{
	public SimpleSprite m_logoSynergy;
	public FadeEffector m_effect;

	public PopupServerMaintenance m_popupServerMaintenance;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	LitJson.JsonData showJson;
	/// <summary>
	/// Raised by getShowState when the flag fetch ends, whatever the outcome. Update clears it
	/// before calling GoNextStep, so the scene load is requested once per fetch.
	/// </summary>
	bool bDownLoadOk;

	void Start()
	{
		// Cleared first so that Update cannot advance the scene before a fetch has finished.
		bDownLoadOk = false;
		UIFriend.m_bShowFriend = false;
		GlobalMgr.instance.AddPopup(this);

		Application.targetFrameRate = 60;

		StartCoroutine(logoAni());
	}
	
	/// <summary>
	/// The fade lasts 2 s and the wait is 2.2 s, which leaves a 0.2 s margin. The sound plays after
	/// that, and DoCheck runs about 3 s after Start.
	/// </summary>
	IEnumerator logoAni()
	{
		m_effect.FadeIn(m_logoSynergy.transform, 2f);
		yield return new WaitForSeconds(2.2f);
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_INTRO);
		yield return new WaitForSeconds(0.8f);

		DoCheck();
	}

	/// <summary>
	/// On resume this hides the maintenance popup. It does not run the server check again.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused == false)
		{
			m_popupServerMaintenance.gameObject.SetActive(false);
		}
	}

	private void DoCheck()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_client.DoGetServerInfo(OnServerInfo);
	}

	/// <summary>
	/// On success, a maintenance window stops the flow here, because IsInMaintenance has already
	/// shown its own popup. Otherwise the version check picks a branch. A failed server-info
	/// request skips both checks and goes straight to the flag fetch.
	/// </summary>
	public void OnServerInfo(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			if (m_popupServerMaintenance.IsInMaintenance() == false)
			{
				switch (Config.instance.CheckVersion())
				{
				case Config.PATCH_STATE.PS_NONE: // 업데이트 없으면 그대로 진행.
					getShow();
					break;
				case Config.PATCH_STATE.PS_ENFORCE: // 강제 업데이트.
				{
					string strMsg = ErrorMsg.instance.GetMsg("-9999999");

					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
					                           strMsg,
					                           GoStore,
					                           transform,
					                           10f);
				}
				break;
				// Yes opens the store and goes on, for when the player comes back; No goes on.
				case Config.PATCH_STATE.PS_RECOMM: // 선택적 업데이트.
				{
					string strMsg = ErrorMsg.instance.GetMsg("-9999998");
					
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO,
					                           strMsg,
					                           GoStore,
					                           transform,
					                           10f);
				}
				break;
				}
			}
		}
		else
		{
			getShow();
		}
	}
	
	/// <summary>
	/// PAT_OK opens the store and does not call getShow, so the logo scene stays put. PAT_YES opens
	/// the store and also continues. Any other answer just continues.
	/// </summary>
	public void GoStore(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_OK:
			Application.OpenURL(Config.instance.STORE_URL);
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			Application.OpenURL(Config.instance.STORE_URL);
			getShow();
			break;
		default:
			getShow();
			break;
		}
	}

	/// <summary>
	/// When offline, the three flags are zeroed and the scene advances at once. When online, a
	/// request starts, the coroutine stores the flags, and Update advances on the next frame after
	/// bDownLoadOk is raised.
	/// </summary>
	public void getShow() {

		if( Application.internetReachability == NetworkReachability.NotReachable) {

			Debug.Log ("[ Network Not Reachable ]");

			PlayerPrefs.SetString("firstpopup", "0");

			PlayerPrefs.SetString("secondpopup", "0");

			PlayerPrefs.SetString("candypopup", "0");

			GoNextStep();

		}
		else
		{

			bDownLoadOk=false;
			// The request is built from ServerInfo.HOST with a fixed port and path. A Unity WWW
			// starts downloading as soon as it is constructed.
			string showUrl = "http://" + ServerInfo.HOST + ":3905/isshow";

			WWW showState = new WWW(showUrl);

			Debug.Log ("[ Network Reachable ]");

			float termTimer = 0f;

			Debug.Log ("[ getShowState start ]");

			StartCoroutine (getShowState( showState, termTimer));

			Debug.Log ("[ getShowState end ]");

		}

	}

	/// <summary>
	/// Checks isDone every 0.3 s and yields between checks, so the main loop keeps running while
	/// the request is in flight.
	/// </summary>
	IEnumerator getShowState( WWW www, float termTimer) {

		while(!www.isDone) {

			termTimer += Time.deltaTime;
			
			yield return new WaitForSeconds (0.3f);
			
		}


		if(!www.isDone) {

			Debug.Log ("[ getShowState isDone == false ]");

		}
		else if(!string.IsNullOrEmpty(www.error)) { // 네트워크 오류 발생시

			Debug.Log ("[ www.error ..... ]");

			PlayerPrefs.SetString("firstpopup", "0");
			
			PlayerPrefs.SetString("secondpopup", "0");
			
			PlayerPrefs.SetString("candypopup", "0");
			
			bDownLoadOk = true;

		}
		else {

			Debug.Log ("[ getShowState OK ..... ]");
			
			Debug.Log (www.text);
			
			// www.text - > json
			
			LitJson.JsonData  jd_fromWeb	= LitJson.JsonMapper.ToObject(www.text);
			
			string result					= jd_fromWeb["result"].ToString();

			// Only a result of "1" copies the server's three flags. Any other result stores "0"
			// for each flag. Both branches raise bDownLoadOk, so the scene advances either way.
			if(result == "1") {
				
				// The data object is expected to hold the keys firstpopup, secondpopup and
				// candypopup, and each value is stored as its string form.
				showJson	= jd_fromWeb["data"];
				
				string first = showJson["firstpopup"].ToString();
				
				string second = showJson["secondpopup"].ToString();
				
				string candy = showJson["candypopup"].ToString();
				
				PlayerPrefs.SetString("firstpopup", first);
				
				PlayerPrefs.SetString("secondpopup", second);
				
				PlayerPrefs.SetString("candypopup", candy);

				bDownLoadOk = true;

			
			} else {

				PlayerPrefs.SetString("firstpopup", "0");
				
				PlayerPrefs.SetString("secondpopup", "0");
				
				PlayerPrefs.SetString("candypopup", "0");

				bDownLoadOk = true;

			}
			
		}

	}

	/// <summary>
	/// Pops the popup that Start pushed onto GlobalMgr, then loads the Intro scene.
	/// </summary>
	public void GoNextStep()
	{
		GlobalMgr.instance.PopPopup();
		Application.LoadLevel("Intro");
	}


	void Update() {

		if(bDownLoadOk) {

			bDownLoadOk = false;

			GoNextStep();
		}

	}
}
