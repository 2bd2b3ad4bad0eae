/*
 * Rebuilds a profile's scroll list of photo cells from its photo slots. Set clears the list and
 * adds a cell for each slot with a middle-size URL, passing the high-quality and big URLs plus
 * flags for own profile and representative photo. It then adds at most one empty cell, depending
 * on who is viewing.
 */
using UnityEngine;

public class UIPhotoList : MonoBehaviour {
	public UIScrollList m_photoList;
	private Profile m_profile;
	private GameObject m_prefCell;
	private UIProfile m_uiProfile;
	private GlobalMgr m_global;

	public void Set(Profile profile, UIProfile uiProfile)
	{
        m_global = GlobalMgr.instance;
        
		m_profile = profile;
		m_uiProfile = uiProfile;
		
		
		m_photoList.ClearList(true);
		
		m_prefCell = Resources.Load("Profile/pref/prefUIPhotoCell") as GameObject;
		
		UIListItem item;
		UIPhotoCell cell;
		int realPhotoCount = 0;
		
		string imgUrl = string.Empty;
		string[] highquality_big = new string[2];
				
		for(int seq=0 ; seq<Profile.MAX_PHOTO ; ++seq)
		{
			imgUrl = m_profile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_MIDDLE, seq);
			highquality_big[0] = m_profile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_HIGH_QUALITY, seq);
			highquality_big[1] = m_profile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_BIG, seq);
			
			// Slots without a middle-size URL are skipped, so the cells keep slot order with gaps
			// closed.
			if(imgUrl.Length == 0)
				continue;
			
			item = m_photoList.CreateItem(m_prefCell);
			cell = item.GetComponent<UIPhotoCell>();
			cell.Set(m_uiProfile, imgUrl, highquality_big, m_profile.m_profilephoto[seq], profile.m_no == m_global.m_myInfo.m_no, seq == m_profile.m_representPhotoSeq, m_profile.m_profilephotoConfirmStatus[seq]);
			realPhotoCount++;
		}
		
		// A full set of photos gets no empty cell.
		if(realPhotoCount == Profile.MAX_PHOTO)
            return;

		// Other viewers get one non-editable empty cell only when there are no photos; otherwise
		// the owner gets an editable empty cell after the photos, e.g. 2 photos give 3 cells.
		if(GlobalMgr.instance.m_myInfo.m_no != profile.m_no)
		{
			if(realPhotoCount == 0)//사진 하나도 없음면, (사진이 모두 찬 경우는 위에 return했음)
			{
				item = m_photoList.CreateItem(m_prefCell);
				cell = item.GetComponent<UIPhotoCell>();
				cell.SetEmpty(m_uiProfile, false);
			}
			return;
		}

		item = m_photoList.CreateItem(m_prefCell);
		cell = item.GetComponent<UIPhotoCell>();
		cell.SetEmpty(m_uiProfile, true);
	}
}
