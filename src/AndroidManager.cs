/*
 * Takes messages from the Android side split on ":::" and handles only those whose first field is
 * "9". A known purchase code in the second field is saved to PlayerPrefs, and a registration
 * message saves its third field as the device id. Instance finds or creates one shared component.
 * BuyGemItem and BuyVipItem remember which shop object asked, then pass the key to sendToAndroid.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Regex.Split treats this as a pattern, but colons have no regex meaning, so messages split on
    /// the literal ":::".
    /// </summary>
    public static string ANDROID_SPLIT = ":::";

    private static AndroidManager _instance;
    private int havedSend = 0;
    public static string ANDROID_REGISTRATION_ID = "RegistrationID";

    public static string ANDROID_PURCHASE_01 = "10103";
    public static string ANDROID_PURCHASE_02 = "10104";
    public static string ANDROID_PURCHASE_03 = "10105";
    public static string ANDROID_PURCHASE_04 = "10106";
    public static string ANDROID_PURCHASE_05 = "10107";
    public static string ANDROID_PURCHASE_06 = "10108";
    public static string ANDROID_PURCHASE_07 = "20301";
    public static string ANDROID_PURCHASE_08 = "20302";
    public static string ANDROID_PURCHASE_09 = "20303";
    public static string ANDROID_PURCHASE_10 = "20304";
    public static string ANDROID_PURCHASE_11 = "20305";


    private ShopCellCash GemItemSender = null;
    private UIShopVip VipItemSender = null;

    public void sendToAndroid(string data)
    {

    }

    void AndroidLog (string newAndroidLog)
    {
        // Sends the message through the shared Instance rather than this component, so it is
        // handled even when several AndroidManager objects exist.
        AndroidManager.Instance.FromAndroidMsg (newAndroidLog);
    }

    public void FromAndroidMsg (string msg)
    {
        havedSend = 0;

        string[] split = Regex.Split (msg, ANDROID_SPLIT);
        // havedSend is reset before this check, so it is cleared even when the message is ignored.
        if (split [0] != "9") {
            return;
        }

        // The first six codes are stored under "m_item" and the other five under "m_Vipitem", and
        // each write replaces the previous value under that key. For example, "9:::20302" stores
        // "20302" under "m_Vipitem". A message starting with "9" must carry a second field.
        if (split [1] == ANDROID_PURCHASE_01) {
            PlayerPrefs.SetString("m_item", ANDROID_PURCHASE_01);
        } else if (split [1] == ANDROID_PURCHASE_02) {
            PlayerPrefs.SetString("m_item", ANDROID_PURCHASE_02);
        } else if (split [1] == ANDROID_PURCHASE_03) {
            PlayerPrefs.SetString("m_item", ANDROID_PURCHASE_03);
        } else if (split [1] == ANDROID_PURCHASE_04) {
            PlayerPrefs.SetString("m_item", ANDROID_PURCHASE_04);
        } else if (split [1] == ANDROID_PURCHASE_05) {
            PlayerPrefs.SetString("m_item", ANDROID_PURCHASE_05);
        } else if (split [1] == ANDROID_PURCHASE_06) {
            PlayerPrefs.SetString("m_item", ANDROID_PURCHASE_06);
        } else if (split [1] == ANDROID_PURCHASE_07) {
            PlayerPrefs.SetString("m_Vipitem", ANDROID_PURCHASE_07);
        } else if (split [1] == ANDROID_PURCHASE_08) {
            PlayerPrefs.SetString("m_Vipitem", ANDROID_PURCHASE_08);
        } else if (split [1] == ANDROID_PURCHASE_09) {
            PlayerPrefs.SetString("m_Vipitem", ANDROID_PURCHASE_09);
        } else if (split [1] == ANDROID_PURCHASE_10) {
            PlayerPrefs.SetString("m_Vipitem", ANDROID_PURCHASE_10);
        } else if (split [1] == ANDROID_PURCHASE_11) {
            PlayerPrefs.SetString("m_Vipitem", ANDROID_PURCHASE_11);
        }
        else if (split[1] == ANDROID_REGISTRATION_ID)
        {
            // For "9:::RegistrationID:::abc", "abc" goes into GameDefine.NO_GCM_REG_ID and is also
            // saved under "id".
            GameDefine.NO_GCM_REG_ID = split[2];
            PlayerPrefs.SetString("id", GameDefine.NO_GCM_REG_ID);
        }
    }

	public static AndroidManager Instance
	{
			get
			{
				if(null == _instance)
				{
					// First looks for an AndroidManager already in the scene, and only creates a
					// new GameObject if none is found.
					_instance = GameObject.FindObjectOfType(typeof(AndroidManager)) as AndroidManager;
					if(null == _instance)
					{	
						_instance = (new GameObject("AndroidManager")).AddComponent<AndroidManager>();
					}
				}
				return _instance;
			}
	}	
	
	public void BuyGemItem(string key, ShopCellCash sender) {
		// A null sender returns early, leaving the stored sender and sendToAndroid untouched.
		if(null == sender) return;

		GemItemSender = sender;
		sendToAndroid(key);
	}

	public void BuyVipItem(string key, UIShopVip sender) {
		if(null == sender) return;
		
		VipItemSender = sender;
		sendToAndroid(key);
	}
}
