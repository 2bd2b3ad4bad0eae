/// <summary>
/// Member constants.
/// </summary>
public static class Info
{
	public static class GENDER
	{
		// UserInfo.m_gender: 0 male, 1 female
		public const short MALE = 0;
		public const short FEMALE = 1;
	}
}
