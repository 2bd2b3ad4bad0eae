/*
 * Shows a gender choice for guest play. The chosen gender is stored in the global manager and the
 * block game scene loads. ShowPopup must run before Start, because Start uses the manager that
 * ShowPopup caches to re-enable the input the guest login turned off. Close and Escape pop the
 * popup from the global stack and destroy it after its closing animation.
 */
using UnityEngine;
using System.Collections;

public class PopupSelectGender : UIPopup 
{
    public UIButton             m_btnF;
    public UIButton             m_btnM;

    public GameObject           m_goPopup;

	private GlobalMgr			m_global;

    public void ShowPopup(Transform transParent, float zPos)
	{
		m_global = GlobalMgr.instance;
        gameObject.SetActive(true);

        // The buttons call methods by name, so these strings must match OnSelectF and OnSelectM
        // exactly.
        m_btnF.scriptWithMethodToInvoke = this;
        m_btnM.scriptWithMethodToInvoke = this;
        m_btnF.methodToInvoke = "OnSelectF";
        m_btnM.methodToInvoke = "OnSelectM";

        m_goPopup.transform.localScale = new Vector3(1f, 0f, 1f);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
        this.transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
        // The scale is zeroed after the animation starts, so the Appear4Way animation grows the
        // popup from nothing.
        m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);        
        name = "PopupSelectGender";   
   
        // The popup is registered on the global stack, which Close later pops.
        m_global.AddPopup(this);
    }

	void Start()
	{
		m_global.EnableInput(true);
	}
    public void OnSelectF() 
    {
		m_global.m_guestTargetGender = 0;
		// Gender 0 goes with F and 1 with M. Loading the scene leaves the popup stack as it is.
		Application.LoadLevel("Game_block");
    }

    public void OnSelectM() 
    {
		m_global.m_guestTargetGender = 1;
		Application.LoadLevel("Game_block");
    }

    public void Close() 
    {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
        m_global.PopPopup();

        StartCoroutine(coClose());
    }

    IEnumerator coClose()
    {
        m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
        // The 0.5 s wait lets Disappear4Way play before the object is destroyed.
        yield return new WaitForSeconds(0.5f);
        DestroyImmediate(this.gameObject);
    }

	public override void OnEscape()
	{
		Close();
	}
}
