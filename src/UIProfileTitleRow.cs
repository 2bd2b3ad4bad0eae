/*
 * Sets up a profile section header. The background animation follows the title type, and at most
 * one button is shown, chosen by type and ownership. Every shown button routes to OnClick, which
 * passes a stored argument to the delegate from SetDel, so a click before SetDel does nothing.
 */
using UnityEngine;

public class UIProfileTitleRow : MonoBehaviour
{
	public UIProfile.delOnClick m_del;
	public PackedSprite m_bg;
	public UIButton m_btnEdit;
	public UIButton m_btnGradeView;
	public UIButton m_btnGradeGive;
	public PackedSprite m_btnGradeIcon;
	public PackedSprite m_btnGradeBalloon;
	public UIConfirmStatus m_uiStatus;
	private int m_titleType;
	private int m_delArg;

	public void Set(int titleType, bool bMine, int confirmStatus)
	{
		m_titleType = titleType;

		m_btnGradeIcon.Hide(true);
		m_btnGradeBalloon.Hide(true);

		// The confirm status is shown only on the owner's header.
		if(bMine == true)
			m_uiStatus.SetStatus(confirmStatus);
		else
			m_uiStatus.Hide();

		m_btnEdit.Hide(true);
		m_btnGradeView.Hide(true);
		m_btnGradeGive.Hide(true);

		m_bg.PlayAnim(m_titleType);
		// Type 0 shows the view button for the owner, with argument 0, or the give button for
		// others, with argument 1. Types 2 and 3 show the edit button for the owner, and other
		// types show no button.
		switch(m_titleType)
		{
		case 0: // 고수준선
			if(bMine == true) {
				m_btnGradeView.Hide(false); 
				m_btnGradeView.scriptWithMethodToInvoke = this;
				m_btnGradeView.methodToInvoke = "OnClick";
				m_btnGradeIcon.Hide(false);
				m_delArg = 0;
			}
			else {
				m_btnGradeGive.Hide(false);
				m_btnGradeGive.scriptWithMethodToInvoke = this;
				m_btnGradeGive.methodToInvoke = "OnClick";
				m_btnGradeBalloon.Hide(false);
				m_delArg = 1;
			}
			break;
		case 2: // 기본정보
			if(bMine == true) {
				m_btnEdit.Hide(false);
				m_btnEdit.scriptWithMethodToInvoke = this;
				m_btnEdit.methodToInvoke = "OnClick";
				m_delArg = 0;
			}
			break;
		case 3: // 스타일정보
			if(bMine == true) {
				m_btnEdit.Hide(false);
				m_btnEdit.scriptWithMethodToInvoke = this;
				m_btnEdit.methodToInvoke = "OnClick";
				m_delArg = 0;
			}
			break;			
		}
	}

	public void SetDel(UIProfile.delOnClick del)
	{
		m_del = del;
	}

	public void OnClick()
	{
		if(m_del == null) return;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);	
		m_del(m_delArg);			
	}
}
