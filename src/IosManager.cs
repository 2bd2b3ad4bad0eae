/*
 * Bridges to native iOS purchase code through a lazily created single instance. The instance sends
 * a request string through _sendToIOS and stores the reply callback, and the native side answers
 * by calling FromIOSMsg with a colon-separated message. A flag blocks a second request until that
 * answer arrives. The callback is called with success only for a recognized product name and is
 * cleared in every case.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class IosManager : MonoBehaviour
{
	public delegate void OnReply(bool bSucess, string data);

	private static IosManager _instance;

	/// <summary>
	/// Bound to "__Internal", so the symbol is resolved from the app binary itself.
	/// </summary>
	[DllImport("__Internal")]	private static extern void _sendToIOS(string data);

	private int havedSend=0;	//구매중에는 중복 구매방지

	public static IosManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(IosManager)) as IosManager;

				if(_instance == null)
				{
					GameObject container = new GameObject();
					container.name = "IosManager";
					_instance = container.AddComponent(typeof(IosManager)) as IosManager;

					// Only a newly created instance is kept across scene loads; one found in the
					// scene keeps its normal lifetime.
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	public OnReply fnParentReply = null;

	/// <summary>
	/// Replaces the reply callback without sending anything or changing the pending flag.
	/// </summary>
	public void isOk(OnReply reply)
	{
		fnParentReply = reply;
	}

	public int isBuying()
	{
		return havedSend;
	}

	public void sendToIOS(OnReply reply, string data)
	{
		Debug.Log("sendToIOS............");
		// While a request is pending the call returns at once, and the new reply callback is not
		// stored.
		if(havedSend==1)
			return;  //이미 구매중

		fnParentReply = reply;
		_sendToIOS(data);
		// The flag stays 1 until FromIOSMsg clears it.
		havedSend=1;
	}

	public void FromIOSMsg(string msg)
	{
		// The flag is cleared first, so any reply, even an unrecognized one, allows the next
		// request.
		havedSend = 0;
		// For example, "9:Diamond60" splits into ["9", "Diamond60"], reaches the Diamond60 branch
		// and calls the reply with true.
		string[] stemp1 = msg.Split(':');
		if(stemp1[0] != "9")
		{
			// Any other leading field drops the callback without calling it, so the caller hears
			// nothing back.
			fnParentReply = null;
			return;
		}

		if(stemp1[1] == "Diamond60")
		{
			if(fnParentReply != null)
			{
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "Diamond120")
		{
			if(fnParentReply != null)
			{
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "Diamond300")
		{
			if(fnParentReply != null)
			{
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "Diamond600")
		{
			if(fnParentReply != null)
			{
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "Diamond1300")
		{
			if(fnParentReply != null)
			{
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "Diamond3300")
		{
			if(fnParentReply != null)
			{
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}

		}
		//VIP
		else  if(stemp1[1] == "VIP_1_1")
		{
			if(fnParentReply != null)
			{			
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "VIP_2_1")
		{
			if(fnParentReply != null)
			{			
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "VIP_3")
		{
			if(fnParentReply != null)
			{			
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "VIP_4")
		{
			if(fnParentReply != null)
			{			
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		else  if(stemp1[1] == "VIP_5")
		{
			if(fnParentReply != null)
			{			
				fnParentReply(true, "from Update called");
				fnParentReply = null;
			}
		}
		
		else
		{
			// Product names not listed above also drop the callback without calling it.
			fnParentReply = null;
		}
	}
}
