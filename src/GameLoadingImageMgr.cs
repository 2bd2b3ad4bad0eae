/*
 * Holds the game's loading images in a public list.
 */
using System.Collections.Generic;

public class GameLoadingImageMgr
{
	public List<GameLoadingImage> m_list = new List<GameLoadingImage>();
}
