using Assets.Script.Engine;
using Host;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// The social jobs as a player does them through the host, as the data file's knight in the
	/// village (Morgana, a guild's master, for its admin): chat extras, friends and profiles, guild,
	/// ranking. Other players are the data file's accounts.
	/// </summary>
	public class SocialTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Hud = Ui + "VillageHUDScene/";
		const string Chat = Ui + "m_chatObjContainer/ChatDialog(Clone)/";
		const string Menu = Ui + "CommunityMenuDialog(Clone)/m_rendererContainer/CommunityMenuButtonRenderer00";
		const string Friends = Ui + "FriendsListDialog(Clone)/";
		const string Dialog = Ui + "NormalDialog(Clone)";

		/// <summary>Into the village once the camp is signed in on the village server, which the chat history is asked of.</summary>
		static GameHost InTheVillage(string login = "knight")
		{
			GameHost host = StartWhenThePortsAreFree();
			try
			{
				BootAndLogIn(host, login);
				Assert.True(host.StepUntil(() => host.Find(TownButton) != null && Engine.Instance.VillageNetID.RawValue > 0, MaxFrames), host.Screen());
				Assert.Null(host.Press(TownButton));
				Assert.True(host.StepUntil(() => host.Find(VillageHud) != null, MaxFrames), host.Screen());
				return host;
			}
			catch
			{
				host.Dispose();
				throw;
			}
		}

		static ServerData.Account Account(GameHost host, long userID)
		{
			return host.Servers.Data.FindByUserID(userID);
		}

		static void Click(GameHost host, string path)
		{
			Assert.True(host.StepUntil(() => host.Press(path) == null, MaxFrames), path + "\n" + host.Screen());
		}

		/// <summary>Confirms the notice or question shown once it has faded in; it then fades away (another may follow).</summary>
		static void Confirm(GameHost host)
		{
			host.Step(10);
			UnityEngine.GameObject shown = host.Find(Dialog);
			Click(host, Dialog + "/ConfirmButton");
			Assert.True(host.StepUntil(() => !ReferenceEquals(host.Find(Dialog), shown), MaxFrames), host.Screen());
		}

		static void OpenChat(GameHost host)
		{
			Click(host, Hud + "m_hideSpriteRight/VillageTypeTopGoodsBar(Clone)/m_chatButton");
			Assert.True(host.StepUntil(() => host.Screen().Contains("m_userName: Percival"), MaxFrames), host.Screen());
		}

		[Fact]
		public void ChatBlocksAndUnblocksASpeakerSendsAStampAndWhispers()
		{
			using (GameHost host = InTheVillage())
			{
				// The village's history comes from the data file; Percival said the newest line. His profile asks him as a friend.
				OpenChat(host);
				Click(host, Chat + "ScrollView/scrollViewWrap/Row0/LeftSide/m_iconSprite");
				Click(host, Menu + "0/m_button");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Percival"), MaxFrames), host.Screen());
				host.Step(15);
				Click(host, "UI Root_Start/CharacterInfoDialog(Clone)/m_addFriendButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => Account(host, 1004).FriendRequests.Contains(1001), MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_dataLabel: PercivalFriend invitation user Invite friend"), MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Find("UI Root_Start/CharacterInfoDialog(Clone)") == null && !host.Screen().Contains("PercivalFriend"), MaxFrames), host.Screen());
				Click(host, Chat + "ScrollView/scrollViewWrap/Row0/LeftSide/m_iconSprite");
				Click(host, Menu + "2/m_button");
				Assert.True(BlockUsers.IsBlockUser(1004));
				Assert.Null(host.Press(Chat + "m_chatManageBlockButton"));
				Click(host, Ui + "BlockUserDialog(Clone)/m_scrollGrid/BlockUserRenderer(Clone)/m_button");
				Assert.False(BlockUsers.IsBlockUser(1004));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Block user release"), MaxFrames), host.Screen());
				Confirm(host);
				Click(host, Ui + "BlockUserDialog(Clone)/m_closeButton");

				// A stamp of the stamp window is said in the village and becomes the recent one.
				Assert.Null(host.Press(Chat + "m_StampButton"));
				host.Step(1);
				Click(host, Chat + "m_stampWindow/stamp02");
				Assert.True(host.StepUntil(() => host.Servers.Village.Chat[0].Msg == "{stamp02}", MaxFrames), host.Screen());
				Assert.Equal("stamp02", host.Find(Chat + "m_stampWindow/StampRenderer1").GetComponent<UISprite>().spriteName);

				// A whisper needs a name; then it reaches Morgana and shows in the whisper tab.
				Assert.Null(host.Type(Chat + "m_chatInputField", "/w"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Chat insert whisper name"), MaxFrames), host.Screen());
				Confirm(host);
				Assert.Null(host.Type(Chat + "m_chatInputField", "/w Morgana Meet me at the gate"));
				Assert.True(host.StepUntil(() => host.Servers.Village.Whispers.Count == 1, MaxFrames), host.Screen());
				Assert.Equal("Morgana", host.Servers.Village.Whispers[0].ReceiverName);
				Assert.Null(host.Press(Chat + "m_chatTabContainer/m_grid/TabButton(Clone)#1"));
				host.Step(5);
				Assert.Contains("m_mesasgeLabel_r: [To:Morgana] Meet me at the gate", host.Screen());
				Assert.DoesNotContain("Percival", host.Screen());

				// Morgana's menu in the village tab opens her whisper: her name in the input, and what follows goes to her.
				Assert.Null(host.Press(Chat + "m_chatTabContainer/m_grid/TabButton(Clone)"));
				host.Step(5);
				Click(host, Chat + "ScrollView/scrollViewWrap/Row2/LeftSide/m_iconSprite");
				Click(host, Menu + "1/m_button");
				host.Step(5);
				Assert.Contains("m_chatInputField = \"Morgana \"", host.Screen());
				Assert.Null(host.Type(Chat + "m_chatInputField", "Morgana See you there"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_mesasgeLabel_r: [To:Morgana]See you there"), MaxFrames), host.Screen());
			}
		}

		[Fact]
		public void FriendsShowAProfileAcceptARequestRemoveAFriendAndAskAnother()
		{
			using (GameHost host = InTheVillage())
			{
				// A friend's profile, from her line in the chat: her level and armour; she is a friend already.
				OpenChat(host);
				Click(host, Chat + "ScrollView/scrollViewWrap/Row1/LeftSide/m_iconSprite");
				Click(host, Menu + "0/m_button");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Morgana"), MaxFrames), host.Screen());
				Assert.Contains("m_levelLabel: Lv.15", host.Screen());
				Assert.Contains("NameLabel: [5EE35E]Leather Armor", host.Screen());
				Assert.Contains("m_addFriendButton (disabled)", host.Screen());

				// The friend list: Gawain's request is accepted, Morgana removed.
				Assert.Null(host.Press(Hud + "m_hideSpriteRight/CommonMenuBar(Clone)/commonButtonsGrid/menuRenderer0/m_button"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("Row0: Morgana"), MaxFrames), host.Screen());

				// A battle ticket for Morgana, once today.
				Click(host, Friends + "ScrollView/m_listWrap/Row0");
				Click(host, Friends + "m_sendTicketButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => Account(host, 1601).PveTickets == 1, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_dataLabel: Send ticket complete"), MaxFrames), host.Screen());
				Click(host, Friends + "ScrollView/m_listWrap/Row0");
				Assert.Contains("m_sendTicketButton (disabled)", host.Screen());
				Click(host, Friends + "tabContainer/m_grid/TabButton(Clone)#1");
				Click(host, Friends + "ScrollView/m_listWrap/Row0");
				Click(host, Friends + "m_acceptButton");
				Assert.True(host.StepUntil(() => Account(host, 1001).Friends.Contains(1003), MaxFrames), host.Screen());
				Assert.Contains(1001, Account(host, 1003).Friends);
				Click(host, Friends + "tabContainer/m_grid/TabButton(Clone)#0");
				Assert.True(host.StepUntil(() => host.Screen().Contains("Row1: Gawain"), MaxFrames), host.Screen());
				// A ticket for every friend not yet sent one: Gawain.
				Click(host, Friends + "m_sendAllTicketButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => Account(host, 1003).PveTickets == 1, MaxFrames), host.Screen());
				Assert.Equal(1, Account(host, 1601).PveTickets);
				Click(host, Friends + "ScrollView/m_listWrap/Row0");
				Click(host, Friends + "m_deleteButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => !Account(host, 1601).Friends.Contains(1001), MaxFrames), host.Screen());
				Assert.Equal(new long[] { 1003 }, Account(host, 1001).Friends);

				// The recommended players: Percival is asked.
				Click(host, Friends + "tabContainer/m_grid/TabButton(Clone)#3");
				Click(host, Friends + "m_refreshButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("Row1: Percival"), MaxFrames), host.Screen());
				Click(host, Friends + "ScrollView/m_listWrap/Row1");
				Click(host, Friends + "m_inviteButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => Account(host, 1004).FriendRequests.Contains(1001), MaxFrames), host.Screen());
				Click(host, Friends + "tabContainer/m_grid/TabButton(Clone)#2");
				Assert.True(host.StepUntil(() => host.Screen().Contains("Row0: Percival"), MaxFrames), host.Screen());

				// Nobody has that name.
				Assert.Null(host.Type(Friends + "m_searchInput", "Mordred"));
				Click(host, Friends + "m_searchButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: [00AA33]Mordred[-] Invite failed"), MaxFrames), host.Screen());
				Confirm(host);

				// With Gawain removed too, a ticket for every friend finds nobody and says it is done.
				Click(host, Friends + "tabContainer/m_grid/TabButton(Clone)#0");
				Click(host, Friends + "ScrollView/m_listWrap/Row0");
				Click(host, Friends + "m_deleteButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => Account(host, 1001).Friends.Count == 0, MaxFrames), host.Screen());
				Click(host, Friends + "m_sendAllTicketButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_dataLabel: Send ticket complete"), MaxFrames), host.Screen());
			}
		}

		[Fact]
		public void RankingCheersARankerShowsHisCharacterAndLetsTheKnightSpeakAndBless()
		{
			using (GameHost host = InTheVillage())
			{
				// The hall of fame of last week: Morgana first, the knight second; Morgana is shown.
				const string Ranking = Ui + "RankingListDialog(Clone)/";
				Click(host, Hud + "m_hideSpriteRight/CommonMenuBar(Clone)/commonButtonsGrid/menuRenderer5/m_button");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_characterName: Morgana"), MaxFrames), host.Screen());
				Assert.Contains("m_scoreLabel: 12400", host.Screen());
				Assert.Contains("m_supportCountLabel: 7", host.Screen());

				// A cheer counts for her and brings the knight a mail; her character's details.
				Click(host, Ranking + "m_supportButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_supportCountLabel: 8"), MaxFrames), host.Screen());
				Assert.Equal(8, Account(host, 1601).CheerCount);
				Assert.Equal(2, Account(host, 1001).Mail.Count);
				Click(host, Ranking + "m_grid/RankingRenderer0/m_infoButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("NameLabel: [5EE35E]Leather Armor"), MaxFrames), host.Screen());

				// The knight, second, says a new speech bubble and chooses the blessing of his rank; its message is too short at first.
				Click(host, Ranking + "m_grid/RankingRenderer1");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_characterName: Lionheart"), MaxFrames), host.Screen());
				Assert.Null(host.Type(Ranking + "m_rankingMessageInput", "Hold the line!"));
				Assert.True(host.StepUntil(() => Account(host, 1001).Speech == "Hold the line!", MaxFrames), host.Screen());
				Confirm(host);
				Click(host, Ranking + "m_buffButton");
				Click(host, Ui + "BlessSelectDialog(Clone)/m_bless1Button");
				Assert.Contains("m_bless1TitleLabel: Gold +10% for the realm", host.Screen());
				const string Message = Ui + "NormalInputDialog(Clone)/";
				Assert.Null(host.Type(Message + "input", "x"));
				Click(host, Message + "m_confirmButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Ranking bless input message notice 2"), MaxFrames), host.Screen());
				Confirm(host);
				Assert.Null(host.Type(Message + "input", "Gold for all"));
				Click(host, Message + "m_confirmButton");
				Assert.True(host.StepUntil(() => Account(host, 1001).Blessing == 201, MaxFrames), host.Screen());
				Assert.Equal("Gold for all", Account(host, 1001).BlessingMessage);
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_dataLabel: Ranking bless active buff notice"), MaxFrames), host.Screen());

				// Free-for-all: the knight leads.
				Click(host, Ranking + "m_tabContainer/m_grid/TabButton(Clone)#3");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_scoreLabel: 420"), MaxFrames), host.Screen());
			}
		}

		const string GuildList = Ui + "GuildListDialog(Clone)/";
		const string GuildMap = Ui + "GuildMapDialog(Clone)/";
		const string GuildInfo = Ui + "GuildInfoDialog(Clone)/";

		[Fact]
		public void AGuildIsJoinedItsWindowsAreUsedAndItIsLeft()
		{
			using (GameHost host = InTheVillage())
			{
				// The guilds of the data file; a guild without a name is not made.
				Click(host, Hud + "m_guildButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: RoundTable"), MaxFrames), host.Screen());
				Click(host, GuildList + "createGuildButton");
				Click(host, Ui + "GuildCreateDialog(Clone)/m_createButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Please input name"), MaxFrames), host.Screen());
				Confirm(host);

				// RoundTable takes whoever asks: the knight is in, and its map opens in the village.
				Click(host, GuildList + "ScrollView/recommendGuildList/Row0/m_joinButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Guild succeeded joining guild alert: RoundTable"), MaxFrames), host.Screen());
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_guildNameLabel: RoundTable"), MaxFrames), host.Screen());
				ServerData.Guild guild = host.Servers.Data.Guilds.Find(g => g.Name == "RoundTable");
				Assert.Equal(501, Account(host, 1001).GuildID);
				Assert.Contains(1001, guild.Attended);

				// The board, the contributions and the guild missions (the map takes a click each half second).
				Click(host, GuildMap + "GuildBoardButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_messageLabel: Guild battle on Friday!"), MaxFrames), host.Screen());
				Assert.Null(host.Type(Ui + "GuildBoardDialog(Clone)/m_boardInput", "Ready for Friday"));
				Click(host, Ui + "GuildBoardDialog(Clone)/m_submitButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_messageLabel: Ready for Friday"), MaxFrames), host.Screen());
				Assert.Equal("Ready for Friday", guild.Board[1].Message);
				host.Step(20);
				Click(host, GuildMap + "GuildRankingButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Morgana\n  label  m_scoreLabel: 120"), MaxFrames), host.Screen());
				host.Step(20);
				Click(host, GuildMap + "GuildMissionButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_questTitleLabel: Guild muster"), MaxFrames), host.Screen());

				// The guild battle window: the guilds by this week's battle score.
				host.Step(20);
				Click(host, GuildMap + "GuildVersusButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: RoundTable\n  label  m_scoreLabel: 460"), MaxFrames), host.Screen());
				Assert.Contains("m_nameLabel: Avalon\n  label  m_scoreLabel: 210", host.Screen());

				// The guild window: today's attendance brings a mail; then the knight leaves, and may not join again at once.
				host.Step(20);
				Click(host, GuildMap + "GuildInfoButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("guildInfoMemberCountLabel: Guild dialog member count format: 4 20"), MaxFrames), host.Screen());
				Click(host, GuildInfo + "guildMemberAttendRewardsButton");
				Assert.True(host.StepUntil(() => Account(host, 1001).Mail.Count == 2, MaxFrames), host.Screen());
				Confirm(host);
				Click(host, GuildInfo + "guildInfoLeaveButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => Account(host, 1001).GuildID == 0, MaxFrames), host.Screen());
				Confirm(host);
				Assert.DoesNotContain(guild.Members, m => m.UserID == 1001);
				Click(host, Hud + "m_guildButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_recommendLabel: By invitation"), MaxFrames), host.Screen());
				Click(host, GuildList + "ScrollView/recommendGuildList/Row1/m_joinButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Guild cant join for time alert"), MaxFrames), host.Screen());
			}
		}

		/// <summary>From the guild map, the guild window's admin tab, where the master asks a new name (Camelot) for the 100 gems of GuildFormulaTable.</summary>
		static void AskANewName(GameHost host)
		{
			host.Step(20);
			Click(host, GuildMap + "GuildInfoButton");
			// A tab is chosen once the window has its guild: the answers to its info requests build the
			// tabs and choose the first.
			Assert.True(host.StepUntil(() => host.Screen().Contains("m_gradeLabel: Master"), MaxFrames), host.Screen());
			host.Step(20);
			Click(host, GuildInfo + "tabContainer/m_grid/TabButton(Clone)#1");
			Click(host, GuildInfo + "m_ChangeNameButton");
			Assert.True(host.StepUntil(() => host.Screen().Contains("m_costLabel: 100"), MaxFrames), host.Screen());
			host.Step(10);
			Assert.Null(host.Type(Ui + "NormalInputDialog(Clone)/input", "Camelot"));
			Click(host, Ui + "NormalInputDialog(Clone)/m_confirmButton");
		}

		[Fact]
		public void AGuildIsCreatedRunByItsMasterAndBrokenUp()
		{
			using (GameHost host = InTheVillage())
			{
				// Excalibur costs the knight 5,000 gold; he is its master.
				Click(host, Hud + "m_guildButton");
				Click(host, GuildList + "createGuildButton");
				Assert.Null(host.Type(Ui + "GuildCreateDialog(Clone)/m_guildNameInput", "Excalibur"));
				Click(host, Ui + "GuildCreateDialog(Clone)/m_createButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_guildNameLabel: Excalibur"), MaxFrames), host.Screen());
				ServerData.Guild guild = host.Servers.Data.Guilds.Find(g => g.Name == "Excalibur");
				Assert.Equal("Master", guild.Members.Find(m => m.UserID == 1001).Grade);
				Assert.Equal(7500, Account(host, 1001).Gold);

				// Its admin tab: a new name, the notice changed; then the guild is broken up.
				AskANewName(host);
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Guild changed guild name alert"), MaxFrames), host.Screen());
				Assert.Equal("Camelot", guild.Name);
				Assert.Equal(200, Account(host, 1001).Gem);
				Assert.Contains("m_GuildNameNabel: Camelot", host.Screen());
				Confirm(host);
				Click(host, GuildInfo + "m_ChangeNotificationButton");
				Assert.Null(host.Type(Ui + "NormalInputDialog(Clone)/input", "Train daily"));
				Click(host, Ui + "NormalInputDialog(Clone)/m_confirmButton");
				Assert.True(host.StepUntil(() => guild.Notify == "Train daily", MaxFrames), host.Screen());
				Click(host, GuildInfo + "m_DeleteGuildButton");
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Guild broken up guild alert"), MaxFrames), host.Screen());
				Assert.DoesNotContain(guild, host.Servers.Data.Guilds);
				Assert.Equal(0, Account(host, 1001).GuildID);
			}
		}

		[Fact]
		public void AGuildsMasterGradesItsMembersHandsOverTheLeadAndVisitsAMembersCamp()
		{
			using (GameHost host = InTheVillage("sorceress"))
			{
				// Morgana leads RoundTable; its admin tab lists the members.
				const string Admin = GuildInfo + "ScrollView#1/m_MemberList/";
				const string Grades = Ui + "GuildChangeMemberGradeDialog(Clone)/";
				ServerData.Guild guild = host.Servers.Data.Guilds.Find(g => g.Name == "RoundTable");
				Click(host, Hud + "m_guildButton");

				// The guild shop's goods (GuildShopTable) for her guild points: 5 battle tickets for 100 of
				// her 120; the medal's 150 are too many.
				host.Step(20);
				Click(host, GuildMap + "GuildShopButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_guildPointLabel: 120"), MaxFrames), host.Screen());
				Click(host, Ui + "ShopDialog(Clone)/ScrollView/m_wrappedContentEx/Row0/buyButton/button");
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_guildPointLabel: 20"), MaxFrames), host.Screen());
				Assert.Equal(5, Account(host, 1601).PveTickets);
				Click(host, Ui + "ShopDialog(Clone)/ScrollView/m_wrappedContentEx/Row1/buyButton/button");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough guild point"), MaxFrames), host.Screen());
				Confirm(host);
				Click(host, Ui + "ShopDialog(Clone)/TopGoodsBar(Clone)/m_exitButton");

				// A new name costs gems she lacks.
				AskANewName(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough gem"), MaxFrames), host.Screen());
				host.Step(10);
				Click(host, Dialog + "/CancelButton");
				Assert.True(host.StepUntil(() => host.Find(Dialog) == null, MaxFrames), host.Screen());

				// Gawain becomes a part master; Lancelot takes the lead, and she is a member.
				Click(host, Admin + "Row1/button1");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Gawain\n  button " + Grades), MaxFrames), host.Screen());
				Click(host, Grades + "m_gradeButtons1");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Gawain\n  label  m_gradeLabel: Part_Master"), MaxFrames), host.Screen());
				Assert.Equal("Part_Master", guild.Members.Find(m => m.UserID == 1003).Grade);
				Click(host, Admin + "Row2/button1");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Lancelot\n  button " + Grades), MaxFrames), host.Screen());
				Click(host, Grades + "m_gradeButtons0");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Guild ask change member position alert: Lancelot Member Master Member"), MaxFrames), host.Screen());
				Confirm(host);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Guild changed master alert: Lancelot"), MaxFrames), host.Screen());
				Assert.Equal("Master", guild.Members.Find(m => m.UserID == 1005).Grade);
				Assert.Equal("Member", guild.Members.Find(m => m.UserID == 1601).Grade);
				Confirm(host);

				// Gawain's camp, where his knight stands; its town button leads back.
				host.Step(20);
				Click(host, GuildMap + "GuildInfoButton");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Gawain"), MaxFrames), host.Screen());
				Click(host, GuildInfo + "ScrollView/guildMemberList/Row1/button0");
				Assert.True(host.StepUntil(() => UnityEngine.Application.loadedLevelName == "Campfire_Map_R" && host.Find(TownButton) != null, MaxFrames), host.Screen());
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<CreatureScript>(), c => c.CreatureInfo != null && c.CreatureInfo.UserName == "Gawain");
				Click(host, TownButton);
				Assert.True(host.StepUntil(() => host.Find(VillageHud) != null, MaxFrames), host.Screen());
			}
		}
	}
}
