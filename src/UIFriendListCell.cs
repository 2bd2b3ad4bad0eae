using UnityEngine;

/// <summary>
/// One member row (photo, name, a line of text) of the friend, invite, blocked, rating and chat
/// room lists. A tap hands the row's type and member to the list's OnClick; the photo opens the
/// member's profile over the given layer. A blocked row answers only in edit mode.
/// </summary>
public class UIFriendListCell : MonoBehaviour
{
	/// <summary>
	/// LT_FRIEND to LT_INVITE match the friend_state of the list request.
	/// </summary>
	public enum LIST_TYPE
	{
		LT_PROFILE = 0,
		LT_FRIEND = 1,
		LT_BLOCK = 2,
		LT_INVITED = 3,
		LT_INVITE = 4,
		LT_CHAT = 5,
	};

	public delegate void OnClick(int type, UserInfo user);

	public UIThumbNail m_thumbNail;
	public SpriteText m_txtName;
	public SpriteText m_txtDesc;
	public UIButton m_btnProfile;
	public UIButton m_btnEdit;

	UserInfo m_user;
	int m_type;
	OnClick m_del;
	Transform m_layerProfile;
	bool m_bEditMode;

	public void Set(UserInfo user, int type, OnClick del, Transform layerProfile)
	{
		m_user = user;
		m_type = type;
		m_del = del;
		m_layerProfile = layerProfile;

		m_thumbNail.Set(user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL));
		m_txtName.Text = user.m_name;
		m_txtDesc.Text = string.Empty;

		UIListItem item = GetComponent<UIListItem>();
		item.scriptWithMethodToInvoke = this;
		item.methodToInvoke = "OnSelect";

		m_btnEdit.scriptWithMethodToInvoke = this;
		m_btnEdit.methodToInvoke = "OnSelect";

		m_btnProfile.scriptWithMethodToInvoke = this;
		m_btnProfile.methodToInvoke = "OnProfile";
		m_btnProfile.Hide(layerProfile == null);

		OnEditMode(false);
	}

	public void OnEditMode(bool bEdit)
	{
		m_bEditMode = bEdit;
		m_btnEdit.Hide(!bEdit);
	}

	public void OnSelect()
	{
		if (m_type == (int)LIST_TYPE.LT_BLOCK && !m_bEditMode)
		{
			return;
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_del(m_type, m_user);
	}

	public void OnProfile()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		GlobalMgr.instance.m_showProfile.m_no = m_user.m_no;
		Tools.ShowPopupProfile(m_layerProfile, -10f);
	}
}
