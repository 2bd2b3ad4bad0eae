/*
 * Shows a grade as a truncated bar and a three-digit number, with a user count shown only to the
 * owner.
 */
using UnityEngine;

public class UIProfileListGradeCell : MonoBehaviour {
	
	public PackedSprite m_ImgGrade;
	private float m_realGrade;
	private int m_showGrade;
	public PackedSprite[] m_num = new PackedSprite[3];
	public SpriteText m_txtCount;

	public void Set(float grade, int userCount, bool bMine)
	{
		m_realGrade = grade;
		// The grade is shown in tenths with truncation, so 7.35 becomes 73.
		m_showGrade = (int)(m_realGrade*10f);

		if(bMine == true) {
			m_txtCount.Text = userCount.ToString() + " " + Tools.GetCodeDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 3);
			m_txtCount.Hide(false);
		}
		else {
			m_txtCount.Hide(true);
		}
		
		SetGradeImage();
		SetGradeNum();
	}

	private void SetGradeImage()
	{
		// The grade times 0.1 is the fill fraction, so a full bar means a grade of 10.
		m_ImgGrade.TruncateRight(m_realGrade*0.1f);
	}
	
	private void SetGradeNum()
	{
		Tools.DrawSpriteNum(m_showGrade, 3, m_num, true);
		// Values under 100 need only two digits, so the third sprite is hidden.
		if(m_showGrade<100)
			m_num[2].Hide(true);
	}

}
