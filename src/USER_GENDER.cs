/// <summary>
/// Values of UserInfo.m_gender.
/// </summary>
public static class USER_GENDER
{
	public const short UG_MALE = Info.GENDER.MALE;
}
