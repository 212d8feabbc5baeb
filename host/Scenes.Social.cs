using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// What the prefabs of the social dialogs (chat extras, friends, profiles, guild, ranking)
		/// hold beyond a blank placeholder: their lists' rows, tabs and the buttons on them.
		/// </summary>
		static void RegisterSocialPrefabs()
		{
			StandInHost.RegisterPrefab("FriendsListDialog", prefab =>
			{
				// A friend row is a button showing the player's name; the four tabs are the dialog's own.
				FriendsListDialog friends = prefab.GetComponent<FriendsListDialog>();
				ScrollList(friends.m_listWrap, typeof(UIButton), row => row.gameObject.AddComponent<UILabel>());
				Tabs(friends.tabContainer, UIStringDatas.StringData.Friend, UIStringDatas.StringData.RequestFriend, UIStringDatas.StringData.InviteFriend, UIStringDatas.StringData.RequestAddToFriendList);
			});
			// The menu's entries are copies of a button prefab.
			StandInHost.RegisterPrefab("CommunityMenuDialog", prefab =>
			{
				CommunityMenuDialog menu = prefab.GetComponent<CommunityMenuDialog>();
				menu.m_menuButtonRenderer = RowPrefab(menu.m_menuButtonRenderer);
			});
			StandInHost.RegisterPrefab("CommunityButtonRenderer", prefab => Wire(prefab.GetComponent<CommunityButtonRenderer>().m_button, prefab.GetComponent<CommunityButtonRenderer>(), "OnButtonClick"));
			// A profile shows the class picture and the items worn, in four slots; its friend button asks the player.
			StandInHost.RegisterPrefab("CharacterInfoDialog", prefab =>
			{
				CharacterInfoDialog profile = prefab.GetComponent<CharacterInfoDialog>();
				Items(profile, "m_equipRenderers", 4);
				Wire(profile.m_addFriendButton, profile, "OnAddFriendButtonClick");
				foreach (InventoryRenderer slot in profile.m_equipRenderers)
					ItemSlot(slot);
				Icons(prefab.transform);
			});
			// The ranking's rows are copies of a row prefab; the ranker stands before a background of its rank (four) in the show window's camera.
			StandInHost.RegisterPrefab("RankingListDialog", prefab =>
			{
				RankingListDialog ranking = prefab.GetComponent<RankingListDialog>();
				ranking.m_rankingRenderer = RowPrefab(ranking.m_rankingRenderer);
				Set(ranking, "rankerBackGroundPrefabs", new[] { new GameObject("RankerBackGround1"), new GameObject("RankerBackGround2"), new GameObject("RankerBackGround3"), new GameObject("RankerBackGround") });
				ranking.m_rankingMessageInput.gameObject.AddComponent<BoxCollider>();
				ranking.m_scrollView.gameObject.AddComponent<UIPanel>();
			});
			StandInHost.RegisterPrefab("RankingRenderer", prefab => prefab.AddComponent<UIButton>());
			StandInHost.RegisterPrefab("m_showWindowCameraPrefab", prefab => prefab.AddComponent<Camera>());
			StandInHost.RegisterPrefab("BlessSelectDialog", prefab => Icons(prefab.transform));
			// The recommended guilds' rows; their buttons go to the row.
			StandInHost.RegisterPrefab("GuildListDialog", prefab => ScrollList(prefab.GetComponent<GuildListDialog>().recommendGuildList, typeof(GuildItemRenderer), null));
			// The guild creation window's prefab carries its script under another name.
			StandInHost.RegisterPrefab("GuildCreateDialog", prefab => Fill(prefab.AddComponent<GuildCreateGuildDialog>(), 0));
			StandInHost.RegisterPrefab("GuildMapDialog", GuildMap);
			StandInHost.RegisterPrefab("m_flagPrefab", prefab => prefab.AddComponent<GuildFlagScirpt>());
			StandInHost.RegisterPrefab("GuildInfoDialog", GuildInfo);
			// The guild's windows: the board's posts, the members by contribution (a row is a button), the guild missions.
			StandInHost.RegisterPrefab("GuildBoardDialog", prefab => ScrollList(prefab.GetComponent<GuildBoardDialog>().m_boardList, typeof(GuildBoardItemRenderer), null));
			StandInHost.RegisterPrefab("GuildRankingDialog", prefab => ScrollList(prefab.GetComponent<GuildRankingDialog>().m_rankingList, typeof(GuildRankingRenderer), row => row.gameObject.AddComponent<UIButton>()));
			StandInHost.RegisterPrefab("GuildMissionDialog", prefab =>
			{
				GuildMissionDialog missions = prefab.GetComponent<GuildMissionDialog>();
				missions.m_missionRenderer = RowPrefab(missions.m_missionRenderer);
			});
			StandInHost.RegisterPrefab("GuildVersusDialog", GuildVersus);
			// A member's grade change: a button a grade, in their order (0: master).
			StandInHost.RegisterPrefab("GuildChangeMemberGradeDialog", prefab =>
			{
				GuildChangeMemberGradeDialog grades = prefab.GetComponent<GuildChangeMemberGradeDialog>();
				Items(grades, "m_gradeButtons", (int)ServerLibrary.Packets.Guild.GuildMemberGrade.Count);
				foreach (UIButton button in grades.m_gradeButtons)
					Wire(button, grades, "OnButtonClick");
			});
			StandInHost.RegisterPrefab("BlockUserRenderer", prefab => Wire(prefab.GetComponent<BlockUserRenderer>().m_button, prefab.GetComponent<BlockUserRenderer>(), "OnButtonClick"));
			StandInHost.RegisterPrefab("BlockUserDialog", prefab => Wire(prefab.GetComponent<BlockUserDialog>().m_closeButton, prefab.GetComponent<BlockUserDialog>(), "OnButtonClick"));
		}

		/// <summary>The camp's spots around the fire where a visited player's characters stand, one a character.</summary>
		static void VisitorSpots(Component logic)
		{
			Assets.Script.CampFireLogicScript camp = (Assets.Script.CampFireLogicScript)logic;
			camp.m_visitorPositions = new Transform[3];
			for (int i = 0; i < camp.m_visitorPositions.Length; i++)
			{
				camp.m_visitorPositions[i] = Child(camp.transform, "VisitorSpot" + i).transform;
				camp.m_visitorPositions[i].localPosition = new Vector3(2f * i - 2f, 0f, 3f);
			}
		}

		/// <summary>
		/// A chat row has a side for others' lines and one for the player's own, each with its
		/// labels; the speaker's icon is a button that opens the menu on the speaker.
		/// </summary>
		static void ChatRow(Component row)
		{
			ChatListRenderer chat = (ChatListRenderer)row;
			foreach (Component part in new Component[] { chat.m_iconSprite, chat.m_receiveTimeLabel, chat.m_mesasgeLabel, chat.m_userName, chat.m_stampSprite, chat.m_balloon.transform })
				part.transform.SetParent(chat.LeftSide.transform, false);
			foreach (Component part in new Component[] { chat.m_iconSprite_r, chat.m_receiveTimeLabel_r, chat.m_mesasgeLabel_r, chat.m_userName_r, chat.m_stampSprite_r, chat.m_balloon_r.transform })
				part.transform.SetParent(chat.RightSide.transform, false);
			Wire(chat.m_iconSprite.gameObject.AddComponent<UIButton>(), chat, "OnIconClick");
		}

		/// <summary>The chat's stamp window: the four recent stamps above the stamps there are, each a button that sends its picture.</summary>
		static void Stamps(ChatDialog chat)
		{
			StampDialog window = chat.m_stampWindow.AddComponent<StampDialog>();
			Fill(window, 0);
			foreach (string name in new[] { "stamp01", "stamp02" })
				Child(chat.m_stampWindow.transform, name).AddComponent<UISprite>().spriteName = name;
			foreach (UISprite stamp in chat.m_stampWindow.GetComponentsInChildren<UISprite>(true))
				Wire(stamp.gameObject.AddComponent<UIButton>(), stamp.gameObject.AddComponent<StampRenderer>(), "OnClickEvent");
		}

		/// <summary>
		/// The guild map: four background layers of two pictures each (the last with the flag's
		/// place), and the seven places' buttons, named as the dialog tells them apart, each with its
		/// picture and its anchor.
		/// </summary>
		static void GuildMap(GameObject prefab)
		{
			GuildMapDialog map = prefab.GetComponent<GuildMapDialog>();
			Transform[] layers = new Transform[4];
			GuildMapDialog.GuildTextureLoader[] textures = new GuildMapDialog.GuildTextureLoader[4];
			for (int i = 0; i < layers.Length; i++)
			{
				layers[i] = Child(prefab.transform, "Layer" + i).transform;
				layers[i].gameObject.AddComponent<UIWidget>();
				textures[i] = new GuildMapDialog.GuildTextureLoader { m_guildTextureLoader = new[] { Picture(layers[i], "GuildMapAssetTexture1"), Picture(layers[i], "GuildMapAssetTexture2") } };
			}
			Child(Child(layers[3], "GuildFlagObject").transform, "Anchor");
			Set(map, "m_background", layers);
			Set(map, "m_textureBackgroundSize", Array.ConvertAll(layers, layer => layer.GetComponent<UIWidget>()));
			Set(map, "m_guildTexture", textures);
			string[] places = { "GuildInfoButton", "GuildRankingButton", "GuildVersusButton", "GuildShopButton", "GuildMissionButton", "TownButton", "GuildBoardButton" };
			UIButton[] buttons = Array.ConvertAll(places, place => Child(prefab.transform, place).AddComponent<UIButton>());
			foreach (UIButton button in buttons)
				Wire(button, map, "OnButtonClickObject");
			Set(map, "m_guildLayerButton", buttons);
			Set(map, "m_guildLayerButtonBackground", Array.ConvertAll(buttons, button => Picture(button.transform, "Background")));
			Set(map, "m_buttonAnchor", Array.ConvertAll(places, place => Child(prefab.transform, place + "Anchor").transform));
			Transform arrows = ((Transform)Get(map, "m_arrowAnchor"));
			Child(arrows, "Anchor_Arrow1");
			Child(arrows, "Anchor_Arrow2");
		}

		/// <summary>
		/// The guild window: its flag pictures and the flag's place, the member list's rows, and the admin part on the
		/// same prefab (its member list and rows, the two ways of joining); a proxy of several controls is a
		/// button with its label.
		/// </summary>
		static void GuildInfo(GameObject prefab)
		{
			GuildInfoDialog info = prefab.GetComponent<GuildInfoDialog>();
			info.m_flagProp.AddComponent<UITexture>();
			info.m_flagProp.AddComponent<UITextureLoaderFromAssetBundle>();
			Child(Child(Child(prefab.transform, "TabGuildInfo").transform, "GuildFlagObject").transform, "Anchor");
			ScrollList(info.guildMemberList, typeof(GuildMemberItemRenderer), null);
			GuildInfoAdminDialog admin = prefab.AddComponent<GuildInfoAdminDialog>();
			Fill(admin, 0);
			ScrollList((UIWrapContentEx)Get(admin, "m_MemberList"), typeof(GuildMemberItemRenderer), null);
			Items(admin, "m_JoiningMethodToggles", 2);
			foreach (UIContainerProxy proxy in prefab.GetComponentsInChildren<UIContainerProxy>(true))
			{
				UnityEngine.Object.DestroyImmediate(proxy.button.gameObject);
				proxy.button = proxy.gameObject.AddComponent<UIButton>();
				if (proxy.labels.Length == 0)
					Items(proxy, "labels", 1);
			}
			Icons(prefab.transform);
		}

		/// <summary>
		/// The guild battle window: the labels of its buttons and of the player's own row, found by
		/// their names, the join button's picture, and the rows of its two lists (guilds, members)
		/// in their scroll views.
		/// </summary>
		static void GuildVersus(GameObject prefab)
		{
			GuildVersusDialog versus = prefab.GetComponent<GuildVersusDialog>();
			foreach (string name in new[] { "my_Label", "Ranking_Label", "LevelLabel", "NameLabel", "ContributeLabel", "ContributeScoreLabel" })
				Child(((GameObject)Get(versus, "m_anchorMember")).transform, name).AddComponent<UILabel>();
			Child(Child(((Component)Get(versus, "m_clearRewardButton")).transform, "Background").transform, "Label").AddComponent<UILabel>();
			foreach (string button in new[] { "m_contributivenessViewButton", "m_contributivenessRewardButton", "m_confirmButton" })
				Child(((Component)Get(versus, button)).transform, "Label").AddComponent<UILabel>();
			((Component)Get(versus, "m_confirmButton")).gameObject.AddComponent<UISprite>();
			Wire((UIButton)Get(versus, "m_confirmButton"), versus, "OnButtonClick");
			Child(((Component)Get(versus, "m_disableButton")).transform, "Label_TextTime").AddComponent<UILabel>();
			foreach (string list in new[] { "m_wrapContent", "m_wrapContentGuildMember" })
			{
				UIWrapContentEx wrap = (UIWrapContentEx)Get(versus, list);
				wrap.transform.SetParent(((Component)Get(versus, list == "m_wrapContent" ? "m_scrollView" : "m_scrollViewGuildMember")).transform, false);
				ScrollList(wrap, typeof(GuildRankingRenderer), row => row.gameObject.AddComponent<UIButton>());
			}
		}

		/// <summary>A picture loaded by name from the bundles.</summary>
		static UITextureLoaderFromAssetBundle Picture(Transform parent, string name)
		{
			GameObject picture = Child(parent, name);
			picture.AddComponent<UITexture>();
			return picture.AddComponent<UITextureLoaderFromAssetBundle>();
		}

		/// <summary>A prefab's own tabs, made from the tab prefab.</summary>
		static void Tabs(TabContainer container, params UIStringDatas.StringData[] labels)
		{
			foreach (UIStringDatas.StringData label in labels)
			{
				TabButton tab = UnityEngine.Object.Instantiate(Prefab<TabButton>());
				tab.transform.SetParent(((Component)Get(container, "m_grid")).transform, false);
				tab.label.text = UIStringDatas.GetStringData(label);
				tab.gameObject.AddComponent<TabClick>().container = container;
				container.tabbuttons.Add(tab);
			}
		}

		/// <summary>A tab of a prefab tells its container when its toggle turns on, as the tabs that the container adds do.</summary>
		public class TabClick : MonoBehaviour
		{
			public TabContainer container;

			void Awake()
			{
				UIToggle toggle = GetComponent<TabButton>().toggle;
				toggle.onChange.Add(new EventDelegate(() =>
				{
					if (toggle.value)
						container.OnToggleChanged(gameObject);
				}));
			}
		}
	}
}
