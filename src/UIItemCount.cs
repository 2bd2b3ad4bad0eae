/*
 * Draws an item count of up to three digits over a background that resizes and shifts with the
 * digit count, hiding all of it for zero.
 */
using UnityEngine;

public class UIItemCount : MonoBehaviour {

	private const int MAX_CIPHER = 3;

	private const float CIPHER_INTERVAL = 0.15f;

	// -1 never equals a count, so the first SetNum always draws, a zero included.
	private int m_lastVal = -1;
	
	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
	public SimpleSprite[] m_BG = new SimpleSprite[3];
	
	public Transform m_transGroup;
	public Transform m_transNumGroup;
	
	private readonly Vector3 ORIGIN_POS = new Vector3(0.35f, -0.34f, -0.1f);
	private readonly Vector3 NUM_POS = new Vector3(0.4f, 0.87f, 0.0f);

	public void SetNum(int num)
	{
		// Counts of 1000 and up show as 999; the clamp comes before the m_lastVal test, so 1200
		// followed by 1500 redraws only once.
		if(num >= 1000)
	    {
	      num = 999;
	    }
		
		if(m_lastVal == num)
		{
			return;
		}
		
		bool isVisible = false;
		
		int cipher = Tools.GetMaxCipher(num);
		
		for(int i = MAX_CIPHER - 1; i >= 0; i--)
		{
			int numVal = Tools.GetCipherNum(num, i);
			
			// Leading zeros stay hidden: scanning down from the highest place, digits show from
			// the first nonzero one onward.
			if(numVal != 0 && !isVisible)
			{
				isVisible = true;
			}
			
			m_num[i].Hide(!isVisible);
			m_num[i].PlayAnim(0, numVal);
		}

		if(num == 0)
		{
			m_BG[0].Hide(true);
			m_BG[1].Hide(true);
			m_BG[2].Hide(true);
		}
		else
		{
			m_BG[0].Hide(false);
			m_BG[1].Hide(false);
			m_BG[2].Hide(false);
			// Every offset scales with MAX_CIPHER - 1 - cipher. With cipher 1 that factor is 1, so
			// the numbers sit at x 0.25, the middle background is 0.15 wide at x 0.09, and the
			// whole item moves to x 0.425; cipher 3 gives -1, hence 0.55, a 0.45 width at 0.24,
			// and 0.275.
			m_transNumGroup.localPosition = new Vector3(NUM_POS.x - CIPHER_INTERVAL * (MAX_CIPHER - 1 - cipher), NUM_POS.y, NUM_POS.z);
			m_BG[1].SetSize(CIPHER_INTERVAL * cipher, 0.36f);
			m_BG[1].transform.localPosition = new Vector3(0.165f - (CIPHER_INTERVAL * 0.5f) * (MAX_CIPHER - 1 - cipher), 0.87f, 0.0f);
			m_BG[2].transform.localPosition = new Vector3(0.4f - CIPHER_INTERVAL * (MAX_CIPHER - 1 - cipher), 0.87f, 0.0f);
			transform.localPosition = new Vector3(ORIGIN_POS.x + (CIPHER_INTERVAL * 0.5f) * (MAX_CIPHER - 1 - cipher), ORIGIN_POS.y, ORIGIN_POS.z);
		}

		m_lastVal = num;
	}
}
