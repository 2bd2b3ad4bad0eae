/// <summary>
/// A loading picture of the game scene, cached under the local folder.
/// </summary>
public class GameLoadingImage
{
	private const string SUB_FOLDER = "/loading";

	public string m_fileName = string.Empty;	// with its leading '/'

	public string GetClientPath()
	{
		return Tools.GetDefaultLocalPath() + SUB_FOLDER + m_fileName;
	}

	public string GetClientURL()
	{
		return Tools.GetLocalPath(SUB_FOLDER + m_fileName);
	}
}
