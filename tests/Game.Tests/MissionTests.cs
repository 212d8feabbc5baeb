/*
 * Drives the game client through a GameHost standing in the village. Each test presses UI paths
 * and steps frames until a label or dialog appears, then checks both the rendered screen text and
 * the server-side account. Each test starts again from the data file, so the gold and gem figures
 * are worked from the same starting values: 12,500 gold and 300 gems for the knight. Press returns
 * null when the press is taken, and a message such as "the button is disabled" when it is refused.
 * StepUntil gives up after MaxFrames, and host.Screen() is passed as the failure message so a
 * timeout shows the whole UI dump.
 */
using System.Linq;
using Assets.Script.Engine;
using Host;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// Missions, the kingdom (achievements, titles, royal ranks, kingdom stones), skills, treasure
	/// chests, pets, dispatch and auction as a player uses them through the host, in the village as
	/// the data file's knight.
	/// </summary>
	public class MissionTests
	{
		/// <summary>
		/// Every path is rooted under the start scene's UI container, and the dialog paths end in
		/// "(Clone)" as the instantiated objects are named.
		/// </summary>
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Menu = Ui + "VillageHUDScene/m_hideSpriteRight/CommonMenuBar(Clone)/commonButtonsGrid/";
		const string TimeLimit = Ui + "MissionTimeLimitDialog(Clone)/_scrollViewGrid/";
		const string Diary = Ui + "MissionDiaryDialog(Clone)/";
		const string Stone = Ui + "KingdomStoneCreateDialog(Clone)/";

		/// <summary>
		/// Reads the knight's account from the servers' data each time it is called, so the checks
		/// see the state after the request has been handled, not a copy taken earlier.
		/// </summary>
		static ServerData.Account Knight(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("knight");
		}

		[Fact]
		public void AFinishedDailyMissionPaysItsRewardAndOneInProgressCannotBeClaimed()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Menu + "menuRenderer2/m_button"));
				// Wait until the second list entry exists, so the list is fully built before its
				// labels are read.
				Assert.True(host.StepUntil(() => host.Find(TimeLimit + "MissionListRenderer001") != null, MaxFrames), host.Screen());
				string screen = host.Screen();
				Assert.Contains("m_questTitleLabel: Morning patrol", screen);
				Assert.Contains("m_limitTimeLabel: 0 / 1\n  label  m_receiveButtonLabel: Doing", screen);
				// The in-progress mission's receive button is refused before any request is sent.
				Assert.Equal("the button is disabled", host.Press(TimeLimit + "MissionListRenderer001/m_receiveButton"));

				// MissionRewardRequest: the server pays the mission's gold and marks it rewarded.
				Assert.Null(host.Press(TimeLimit + "MissionListRenderer000/m_receiveButton"));
				// 12,500 plus the mission's 300 gives 12,800; the client inventory is checked
				// first, then the reward label, then the server.
				Assert.True(host.StepUntil(() => Engine.Instance.InventoryManager.CurrentGold.RawValue == 12800, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_dataLabel: Reward receive gold: 300"), MaxFrames), host.Screen());
				// A few extra frames let the list entry redraw with its rewarded state before it
				// is read.
				host.Step(5);
				Assert.Contains("m_limitTimeLabel: 3 / 3\n  label  m_receiveButtonLabel: Reward complete", host.Screen());
				Assert.Equal(12800, Knight(host).Gold);
				Assert.Equal("MISSION_STATUS_TYPE_REWARD_COMPLETE", Knight(host).Missions.Find(m => m.CurrentID == 2001).Status);
			}
		}

		[Fact]
		public void AnAchievementsRoyalRankExpRaisesTheRankAndAnEarnedTitleIsWorn()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Menu + "menuRenderer6/m_button"));
				// Exp 450 of 500 keeps the rank-up button disabled until the achievement's exp
				// arrives.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_royalRankExpLabel: 450 / 500"), MaxFrames), host.Screen());
				Assert.Equal("the button is disabled", host.Press(Diary + "m_royalRankLevelUpButton"));

				// The achievement gives 100 royal rank exp: the rank-up opens.
				Assert.Null(host.Press(Diary + "_scrollViewGridAchievement/MissionListRenderer000/m_receiveButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_royalRankExpLabel: 550 / 500"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Diary + "m_royalRankLevelUpButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nowRankTitleLabel: Knight"), MaxFrames), host.Screen());
				// 550 minus the 500 the rank needed leaves 50, counted toward rank 2's 2,000.
				Assert.Contains("m_royalRankExpLabel: 50 / 2,000", host.Screen());
				Assert.Equal(2, Knight(host).RoyalRank);

				// The success dialog's tap offers the new rank's skill or the one used now (rank 1's).
				Assert.Null(host.Press(Ui + "GrownSuccessDialog(Clone)"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "RoyalRankSkillSelectDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("m_skillNameLabels0: Lance charge\n  label  m_skillNameLabels1: Shield wall", host.Screen());
				// Button 0 is the new rank's skill, Lance charge, so the stored skill index
				// becomes the new rank's, 2.
				Assert.Null(host.Press(Ui + "RoyalRankSkillSelectDialog(Clone)/m_skillButtons0"));
				Assert.True(host.StepUntil(() => Knight(host).RoyalRankSkillIndex == 2, MaxFrames), host.Screen());
				// The rank 2 renderer (#1) now shows Lance charge, and its skill button is
				// disabled because that skill is already in use.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_skillNameLabel: Lance charge\n  button " + Diary + "_royalRankContainer/RoyalRankRenderer(Clone)#1/m_skillButton (disabled)"), MaxFrames), host.Screen());

				// The title of a rewarded diary mission is worn: the name mark shows it.
				Assert.Null(host.Press(Diary + "m_titleTopRenderer/m_button"));
				Assert.True(host.StepUntil(() => Engine.Instance.PlayerInfo.EquippedTitle == 2001, MaxFrames), host.Screen());
				Assert.Contains("m_titleLabel: Hero of the realm", host.Screen());
				Assert.Equal(2001, Knight(host).EquippedTitle);
			}
		}

		[Fact]
		public void AFinishedSealedBooksRewardOpensTheBookWithItsSockets()
		{
			using (GameHost host = InTheVillage())
			{
				const string Books = Ui + "SealedBookDialog(Clone)/m_uiGrid/";
				Assert.Null(host.Press(Ui + "VillageHUDScene/m_sealedBookButton"));
				Assert.True(host.StepUntil(() => host.Find(Books + "SealedBookRenderer1") != null, MaxFrames), host.Screen());
				Assert.Contains("m_nameLabel: Book of embers\n  label  m_descLabel: Clear the first stage", host.Screen());

				// Its mission's reward, then the book is the knight's: two sockets, empty.
				Assert.Null(host.Press(Books + "SealedBookRenderer0"));
				// Socket renderers 0 and 1 exist and 2 does not, so the opened book has exactly
				// two sockets.
				Assert.True(host.StepUntil(() => host.Find(Ui + "SealedBookSocketDialog(Clone)/m_socketRenderers1") != null, MaxFrames), host.Screen());
				Assert.Null(host.Find(Ui + "SealedBookSocketDialog(Clone)/m_socketRenderers2"));
				// 12,500 plus the book mission's 400 gives 12,900.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_goldLabel: 12,900"), MaxFrames), host.Screen());
				Assert.Equal(2201, Engine.Instance.PlayerInfo.SealedBookInfos[0].SealedBookID);
				Assert.Equal("MISSION_STATUS_TYPE_REWARD_COMPLETE", Knight(host).Missions.Find(m => m.CurrentID == 2201).Status);
			}
		}

		[Fact]
		public void AQuestBooksFinishedQuestIsRewardedThroughItsCompleteDialog()
		{
			using (GameHost host = InTheVillage())
			{
				const string Quests = Ui + "QuestDialog(Clone)/m_grid/";
				// Quests are reached from the combat button through the world map's quest button.
				Assert.Null(host.Press(Ui + "VillageHUDScene/m_combatButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "WorldMapDialog(Clone)/m_questButton") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "WorldMapDialog(Clone)/m_questButton"));
				Assert.True(host.StepUntil(() => host.Find(Quests + "MissionListRenderer001") != null, MaxFrames), host.Screen());
				// Entry 001 is unfinished, so its receive button is refused.
				Assert.Equal("the button is disabled", host.Press(Quests + "MissionListRenderer001/m_receiveButton"));

				Assert.Null(host.Press(Quests + "MissionListRenderer000/m_receiveButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "QuestCompleteDialog(Clone)/m_receiveButton") != null, MaxFrames), host.Screen());
				// For quests the reward is paid only when the complete dialog's own receive button
				// is pressed.
				Assert.Null(host.Press(Ui + "QuestCompleteDialog(Clone)/m_receiveButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_limitTimeLabel: 1 / 1\n  label  m_receiveButtonLabel: Reward complete"), MaxFrames), host.Screen());
				// 12,500 plus 150 from the quest.
				Assert.Equal(12650, Knight(host).Gold);
			}
		}

		[Fact]
		public void MasteriesAreLearnedWithSkillPointsBoughtForGems()
		{
			using (GameHost host = InTheVillage())
			{
				const string Skills = Ui + "SkillDialog(Clone)/";
				// Below the top class level there is no rebirth.
				Assert.Null(host.Find(Ui + "VillageHUDScene/m_rebornButton"));
				Assert.Null(host.Press(Menu + "menuRenderer1/m_button"));
				Assert.True(host.StepUntil(() => host.Find(Skills + "m_grid/SkillMasteryRenderer003") != null, MaxFrames), host.Screen());
				// The knight starts with 2 skill points.
				Assert.Contains("m_spLabel: 2", host.Screen());

				// Keen edge takes one point; Bulwark's three are more than is left.
				Assert.Null(host.Press(Skills + "m_grid/SkillMasteryRenderer000/m_learnButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_learnedLabel: Learned"), MaxFrames), host.Screen());
				// One point was spent on Keen edge, which leaves 1, fewer than Bulwark's 3.
				Assert.Equal("the button is disabled", host.Press(Skills + "m_grid/SkillMasteryRenderer002/m_learnButton"));

				// Two points for 20 gems, then Bulwark.
				Assert.Null(host.Press(Skills + "m_buyButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "SkillPointBuyDialog(Clone)") != null, MaxFrames), host.Screen());
				// One press of plus takes the purchase to two points, priced at 20 gems.
				Assert.Null(host.Press(Ui + "SkillPointBuyDialog(Clone)/m_plusButton"));
				Assert.Null(host.Press(Ui + "SkillPointBuyDialog(Clone)/m_buyButton"));
				// 1 left plus 2 bought gives 3, which Bulwark then uses up to 0.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_spLabel: 3"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Skills + "m_grid/SkillMasteryRenderer002/m_learnButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_spLabel: 0"), MaxFrames), host.Screen());
				// 300 gems minus 20 gives 280.
				Assert.Equal(280, Knight(host).Gem);
				// Learned masteries fill the slots in order, Keen edge then Bulwark, and the
				// unused slots hold -1.
				Assert.Equal(new[] { 2201, 2203, -1, -1 }, Knight(host).Characters[0].SkillMasteries[0].IDs);
			}
		}

		[Fact]
		public void AFinishedDispatchBringsItsGoldAndFreesTheCharacterForAnother()
		{
			using (GameHost host = InTheVillage())
			{
				const string Maps = Ui + "DispatchDialog(Clone)/m_grid/";
				Assert.Null(host.Press(Ui + "VillageHUDScene/m_dispatchButton"));
				Assert.True(host.StepUntil(() => host.Find(Maps + "DispatchMapRenderer002") != null, MaxFrames), host.Screen());
				// Map 000's dispatch has already finished when the dialog opens.
				Assert.Contains("m_stateLabel: Dispatch finish", host.Screen());
				// The second character is away: no map can take another.
				Assert.Equal("the button is disabled", host.Press(Maps + "DispatchMapRenderer001/m_button"));

				// Collecting the finished dispatch pays 250 gold, giving 12,750, and frees its
				// character.
				Assert.Null(host.Press(Maps + "DispatchMapRenderer000/m_button"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "DispatchFinishDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("m_countLabel: 250", host.Screen());
				Assert.Equal(12750, Knight(host).Gold);

				Assert.Null(host.Press(Maps + "DispatchMapRenderer001/m_button"));
				// Only the "00:59:" prefix is matched, so a freshly started one-hour dispatch
				// passes whatever its seconds show.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_stateLabel: Dispatch progress 00:59:"), MaxFrames), host.Screen());
				// Single also proves the finished dispatch was removed and only the new one
				// remains.
				Assert.Equal(2202, Knight(host).Dispatches.Single().MapID);
				Assert.Equal(1, Knight(host).Dispatches.Single().ClassType);
			}
		}

		[Fact]
		public void AtTheTopClassLevelTheCharacterIsRebornAGuardian()
		{
			// The paladin account is at the top class level, so the rebirth button shows, unlike
			// for the knight.
			using (GameHost host = InTheVillage("paladin"))
			{
				Assert.Null(host.Press(Ui + "VillageHUDScene/m_rebornButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "RebornConfirmDialog(Clone)/m_confirmButton") != null, MaxFrames), host.Screen());
				// Frames are stepped before pressing so the dialog is ready to take the press.
				host.Step(5);
				Assert.Null(host.Press(Ui + "RebornConfirmDialog(Clone)/m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "RebornDialog(Clone)") != null, MaxFrames), host.Screen());
				host.Step(5);
				Assert.Contains("m_levelLabel: G.Lv.1", host.Screen());
				// Once reborn, the rebirth button is gone from the HUD.
				Assert.Null(host.Find(Ui + "VillageHUDScene/m_rebornButton"));
				Assert.Null(host.Press(Ui + "RebornDialog(Clone)"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_titleLabel1: 31"), MaxFrames), host.Screen());
				// The server keeps a single level count, 31, while the client shows the guardian
				// level G.Lv.1.
				Assert.Equal(31, host.Servers.Data.FindByLoginName("paladin").Characters[0].Level);

				// One level gained (30 to the guardian's first); the close button answers after its 2 seconds.
				Assert.Contains("m_openDescLabel1s0: Get skill point desc: 1\n", host.Screen());
				// The 61 frames cover the notice's close-button delay before the press.
				host.Step(61);
				Assert.Null(host.Press(Ui + "LevelupNoticeDialog(Clone)/m_closeButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "LevelupNoticeDialog(Clone)") == null, MaxFrames), host.Screen());

				// Below the top guardian level (the formula table's G.Lv.10) a stage's 120 exp fill a little of the 24,025 his level needs.
				BattleTests.StartStage(host);
				BattleTests.InTheStage(host, "Stage_1_1");
				BattleTests.FightToTheResult(host);
				Assert.Contains("_rewardEXPValueLabel: Result reward exp: 120", host.Screen());
				// 120 of 24,025 is 0.4995%, which the label rounds to 0.50%; the server holds the
				// 120 itself.
				Assert.True(host.StepUntil(() => host.Screen().Contains("_expLabel: 0.50%"), MaxFrames), host.Screen());
				Assert.Equal(120, host.Servers.Data.FindByLoginName("paladin").Characters[0].Exp);
			}
		}

		[Fact]
		public void APetIsWornAndOneAboveTheLevelIsLimited()
		{
			using (GameHost host = InTheVillage("paladin"))
			{
				const string Inventory = Ui + "InventoryDialog(Clone)/";
				Assert.Null(host.Press(Ui + "VillageHUDScene/m_inventoryButton"));
				// The Frost owl is listed with a limit of Lv.40.
				Assert.True(host.StepUntil(() => host.Screen().Contains("NameLabel: [4CB4FF]Frost owl\n  label  ClassLockLabel: Limit level Lv.40"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Inventory + "m_scrollView/m_grid/InventoryRenderer(Clone)"));
				Assert.True(host.StepUntil(() => host.Find(Inventory + "ItemInformationDialog(Clone)/m_equipButton") != null, MaxFrames), host.Screen());
				// Its 200 experience of the 500 its grade needs (PetGradeTable).
				Assert.Contains("m_expPercentLabel: 40.0", host.Screen());
				Assert.Null(host.Press(Inventory + "ItemInformationDialog(Clone)/m_equipButton"));
				// The equip is confirmed on the server item before the new screen is checked.
				Assert.True(host.StepUntil(() => host.Servers.Data.FindByLoginName("paladin").Characters[0].Items[0].Equip, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("NameLabel: [5EE35E]Ember fox\n  label  m_setTagLabel: A"), MaxFrames), host.Screen());
			}
		}

		[Fact]
		public void AChestOpenedWithGemsGivesItsGoldAndTooFewGemsAreTold()
		{
			using (GameHost host = InTheVillage())
			{
				const string Chests = Ui + "TreasureChestDialog(Clone)/";
				const string Popup = Ui + "TreasureChestOpenPopupDialog(Clone)/m_fullSlotTypeGO/m_immediatelyOpenButton";
				Assert.Null(host.Press(Ui + "VillageHUDScene/m_treasureChestButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Bronze chest"), MaxFrames), host.Screen());
				Assert.Contains("m_timeLabel: 5 min", host.Screen());
				// The silver chest in the release slot: some 30 minutes left when the servers started.
				Assert.Matches("m_remainTimeLabel: 2[0-9] min", host.Screen());

				// The release slot is taken: the bronze chest opens at once for its 50 gems.
				Assert.Null(host.Press(Chests + "m_ChestInvenSlots0/m_slotButton"));
				Assert.True(host.StepUntil(() => host.Find(Popup) != null, MaxFrames), host.Screen());
				Assert.Contains("m_costLabel: 50", host.Screen());
				Assert.Null(host.Press(Popup));
				Assert.True(host.StepUntil(() => host.Find(Ui + "GoodsRewardDialog(Clone)") != null, MaxFrames), host.Screen());
				// 12,500 plus the chest's 200 gold gives 12,700, and 300 minus 50 leaves 250 gems.
				Assert.Contains("m_goldLabel: 12,700", host.Screen());
				Assert.Equal(250, Knight(host).Gem);
				// The opened chest is removed from the account, leaving two.
				Assert.Equal(2, Knight(host).TreasureBoxes.Count);

				// The gold chest's 500 gems are more than the knight has.
				Assert.Null(host.Press(Chests + "m_ChestInvenSlots0/m_slotButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_costLabel: 500"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Popup));
				Assert.True(host.StepUntil(() => host.Screen().Contains("Not enough gem"), MaxFrames), host.Screen());
				// The refused open changes neither the gems nor the chest count.
				Assert.Equal(250, Knight(host).Gem);
				Assert.Equal(2, Knight(host).TreasureBoxes.Count);
			}
		}

		[Fact]
		public void KingdomMaterialsRaiseAStoneAndALockedStoneShowsItsLevel()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Menu + "menuRenderer6/m_button"));
				string locked = Diary + "_scrollViewGridTitleKingdomStone/KingdomStoneRenderer001";
				Assert.True(host.StepUntil(() => host.Find(locked) != null, MaxFrames), host.Screen());
				// KingdomStoneRenderer001 is locked and shows the level it opens at.
				Assert.Contains("m_lockSpriteLabel: Lv.30 Attain open", host.Screen());
				Assert.Null(host.Press(locked));
				// The press on the locked stone is taken, but 30 frames later no create dialog has
				// opened.
				host.Step(30);
				Assert.Null(host.Find(Stone));

				// A tap picks a shard (50 exp), two (100 exp) with the stone's 130 reach level 2.
				Assert.Null(host.Press(Diary + "_scrollViewGridTitleKingdomStone/KingdomStoneRenderer000"));
				Assert.True(host.StepUntil(() => host.Find(Stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)"));
				host.Step(5);
				// The change cost is 100 gold per picked shard.
				Assert.Contains("m_changeCostLabel: 100", host.Screen());
				Assert.Null(host.Press(Stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)"));
				host.Step(5);
				// 130 plus two shards' 100 gives 230 exp, enough for level 2.
				Assert.Contains("m_kingdomStoneLevelLabel: Kingdomstone level : Lv.2", host.Screen());
				Assert.Contains("m_changeCostLabel: 200", host.Screen());

				// KingdomStoneLevelupRequest2: the server spends the shards and the gold.
				Assert.Null(host.Press(Stone + "m_changeConfirmButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "GrownSuccessDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_levelLabel: Lv.2"), MaxFrames), host.Screen());
				// 12,500 minus the 200 change cost gives 12,300.
				Assert.Equal(12300, Knight(host).Gold);
				// Two of the five shards (stack item 2001) are spent, leaving 3.
				Assert.Equal(3, Knight(host).Characters[0].StackItems[2001]);
				Assert.Equal(2, Knight(host).KingdomStones[0].Level);
				// 230 exp minus the 200 used for the level leaves 30.
				Assert.Equal(30, Knight(host).KingdomStones[0].Exp);
			}
		}
	}
}
