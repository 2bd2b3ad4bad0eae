/// <summary>
/// A cash order that may need recovery.
/// </summary>
public class BillingInfo
{
	public string m_orderNo = string.Empty;
	public bool m_bInProgress;
}
