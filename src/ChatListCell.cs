/*
 * Lays out one chat row in a scrolling list. Set first asks UIChatBalloon for the balloon's size.
 * For the user's own message it places the balloon toward the right. For the other party it places
 * the balloon on the left, beside a thumbnail, sender name and profile button. In both cases it
 * sizes the UIListItem to the resulting height. That height is kept for GetBottomY. Read-count and
 * text updates are forwarded to the balloon, which is only found once Set has run. OnProfile
 * relays the profile button press to the owning ChatUI.
 */
using UnityEngine;

public class ChatListCell : MonoBehaviour 
{
    const float NAME_HEIGHT = 0.3f;

    private UIListItem m_item;
    private UIChatBalloon m_balloon;

    private float m_height;

    public UIButton m_btnProfile;
    public SpriteText m_txtName;

    public ChatUI m_chatUI;

	/// <summary>
	/// Static cache, so the thumbnail prefab is loaded from Resources once and shared by every
	/// cell.
	/// </summary>
	private static GameObject m_prefThumb = null;
	private GameObject GetThumbPrefab()
	{
		if (m_prefThumb == null)
		{
			m_prefThumb = Resources.Load("Common/pref/prefThumbNail") as GameObject;
		}

		return m_prefThumb;
	}

    public void Set(ChatUI parent, Chat obj, string otherUserPhotoURL, string otherUserName)
    {
        m_chatUI = parent;

        m_item = GetComponent<UIListItem>();
        m_balloon = transform.FindChild("UIBalloon").GetComponent<UIChatBalloon>();
        // m_state is one-based: state 1 maps to CHATTER_MINE and state 2 to CHATTER_OTHER. Any
        // other state leaves the position, size and height untouched.
        int seq = obj.m_state - 1;

        float width = 0f;
        float height = 0f;
        
        m_balloon.Set(obj, out width, out height);

        switch (seq)
        {
            case Chat.CHATTER_MINE:
                {
                    m_height = height;

                    // The x shifts left as the balloon widens; for example, a width of 2 gives 3 -
                    // 2 - 0.1 = 0.9.
                    m_balloon.transform.localPosition = new Vector3(
                        3f - width - 0.1f
                        , height * 0.5f
                        , -0.1f
                        );

                    m_item.SetSize(6f, height);

                    m_txtName.Text = string.Empty;

                    m_btnProfile.Hide(true);
                    break;
                }

            case Chat.CHATTER_OTHER:
                {
                    // Adds room for the name line, then uses the thumbnail height as a floor. For
                    // example, a balloon 0.5 tall becomes 0.8, and is raised to IMG_SIZE.y if that
                    // is larger.
                    height += NAME_HEIGHT;
                    if (height < UIThumbNail.IMG_SIZE.y)
                    {
                        height = UIThumbNail.IMG_SIZE.y;
                    }
                    m_height = height;

                    GameObject prefThumb = GetThumbPrefab();
                    // A new thumbnail is instantiated under this cell on each Set call for the
                    // other chatter.
                    GameObject objThumb = GameObject.Instantiate(prefThumb) as GameObject;
                    UIThumbNail thumb = objThumb.GetComponent<UIThumbNail>();

                    objThumb.transform.parent = transform;
                    thumb.Set(otherUserPhotoURL);
                    objThumb.transform.localPosition = new Vector3(
                          -2.5f
                        , (height - UIThumbNail.IMG_SIZE.y) * 0.5f
                        , -0.1f
                        );

                    m_balloon.transform.localPosition = new Vector3(
                        -2f
                        , height * 0.5f - NAME_HEIGHT
                        , -0.1f
                        );

                    m_item.SetSize(6f, height);

                    m_txtName.Text = otherUserName;
                    m_txtName.transform.localPosition = new Vector3(
                        -2f
                        , (height - UIThumbNail.IMG_SIZE.y) * 0.5f + 0.45f
                        , -0.1f
                        );

                    m_btnProfile.Hide(false);
                    m_btnProfile.scriptWithMethodToInvoke = this;
                    m_btnProfile.methodToInvoke = "OnProfile";

                    // Reparents the profile button onto the thumbnail, so it sits over the photo
                    // and moves with it.
                    m_btnProfile.transform.parent = objThumb.transform;
                    m_btnProfile.transform.localPosition = new Vector3(0f, 0f, -0.1f);

                    break;
                }
        }
    }

    public void OnProfile()
    {
        m_chatUI.OnOtherProfile();
    }

    /// <summary>
    /// Subtracts 90% of the stored height from the world y. m_height is 0 until Set has handled a
    /// known chatter.
    /// </summary>
    public float GetBottomY()
    {
        return transform.position.y - m_height * 0.9f;
    }

    /// <summary>
    /// The null check covers calls made before Set has assigned m_balloon.
    /// </summary>
    public void UpdateReadCount(Chat obj)
    {
        if (m_balloon != null)
        {
            m_balloon.UpdateReadCount(obj);
        }
    }

    public void UpdateChat(Chat obj)
    {
        if (m_balloon != null)
        {
            m_balloon.UpdateChat(obj);
        }
    }
}
