// The scene table: Unity's scene files, as the player builds them. Each scene is its root objects,
// each written as a prefab description (first line: the root's components; then one
// "child: components" line for a child that code finds by name or that a field needs as a
// particular class). The engine stand-in wires every other field.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		private const string FOOTER = "Common/pref/UI/prefFooter";

		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			["Logo"] = new[] { "LogoMgr", "LogoMgr" },
			["Intro"] = new[] { "IntroMgr", "IntroMgr IntroBGAnimation", "AndroidManager", "AndroidManager" },
			["Lobby"] = new[]
			{
				"LobbyMgr", "LobbyMgr\nm_uiMode_0: UIGameModeSilver Animation\nm_uiMode_1: UIGameModeGold Animation\nm_uiMode_2: UIGameModeVIP Animation",
				"ADBannerMgr", "ADBannerMgr",
				"LifeMgr", "LifeMgr",
			},
			["Game_block"] = new[] { "_Manager", "GameMgr BlockMgr", "Loading", "LoadingMgr" },
			["Profile"] = new[] { "UIProfile", "UIProfile" },
			["Friend"] = new[] { "UIFriend", "UIFriend" },
			["Chat"] = new[] { "ChatUI", "ChatUI\nm_goRoomList/m_listRoom: UIScrollList\nm_goRoom/m_listChat: UIScrollList\nm_goRoom/m_txtName: SpriteText\nm_goRoom/m_inputArea: SimpleSprite\nm_goRoom/m_btnSend: UIButton\nm_goRoom/m_btnGift: UIButton\nm_goRoom/m_btnOut: UIButton\nm_goRoom/m_btnBlock: UIButton\nm_goRoom/m_btnReport: UIButton" },
			["UploadPicture"] = new[] { "UploadPictureMgr", "UploadPictureMgr" },
			["More"] = new string[0],
		};

		private const string CAMERA = "Camera CameraMgr\nm_uiManager: UIManager";
		// The More scene's pages sit on its camera, beside MoreMgr.
		private const string MORE_CAMERA = "Camera CameraMgr MoreMgr\nm_uiManager: UIManager\nm_uiMgr_0: UIAccountMgr Animation\nm_uiMgr_1: UISettingMgr Animation\nm_uiMgr_2: UIBlockedFriendMgr Animation\nm_uiMgr_3: UINoticeMgr Animation\nm_uiMgr_4: UIFaqMgr Animation\nm_uiMgr_5: UIQnaMgr Animation\nm_uiMgr_6: UIEventMgr Animation";

		private static readonly HashSet<string> WithFooter = new HashSet<string> { "Lobby", "Profile", "Friend", "Chat", "More" };

		// Objects the scene file keeps inactive until code shows them (the lobby's mode panels, the More pages, popups).
		private static readonly string[] Inactive = { "LobbyMgr/m_uiMode_0", "LobbyMgr/m_uiMode_1", "LobbyMgr/m_uiMode_2",
			"Main Camera/m_uiMgr_0", "Main Camera/m_uiMgr_1", "Main Camera/m_uiMgr_2", "Main Camera/m_uiMgr_3", "Main Camera/m_uiMgr_4", "Main Camera/m_uiMgr_5", "Main Camera/m_uiMgr_6",
			"_Manager/m_popupPause", "_Manager/m_popupUseItem", "LogoMgr/m_popupServerMaintenance" };

		public static void Register()
		{
			foreach (KeyValuePair<string, string[]> scene in Table)
			{
				string name = scene.Key;
				string[] roots = scene.Value;
				Engine.RegisterScene(name, () =>
				{
					Engine.Build("Main Camera", name == "More" ? MORE_CAMERA : CAMERA);
					for (int i = 0; i + 1 < roots.Length; i += 2)
						Engine.Build(roots[i], roots[i + 1]);
					foreach (string path in Inactive)
						Engine.Find(path)?.SetActive(false);
					if (WithFooter.Contains(name))
						Object.Instantiate(Resources.Load(FOOTER));
				});
			}
		}
	}
}
