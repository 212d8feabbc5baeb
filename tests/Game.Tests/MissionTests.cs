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
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Menu = Ui + "VillageHUDScene/m_hideSpriteRight/CommonMenuBar(Clone)/commonButtonsGrid/";
		const string TimeLimit = Ui + "MissionTimeLimitDialog(Clone)/_scrollViewGrid/";
		const string Diary = Ui + "MissionDiaryDialog(Clone)/";
		const string Stone = Ui + "KingdomStoneCreateDialog(Clone)/";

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
				Assert.True(host.StepUntil(() => host.Find(TimeLimit + "MissionListRenderer001") != null, MaxFrames), host.Screen());
				string screen = host.Screen();
				Assert.Contains("m_questTitleLabel: Morning patrol", screen);
				Assert.Contains("m_limitTimeLabel: 0 / 1\n  label  m_receiveButtonLabel: Doing", screen);
				Assert.Equal("the button is disabled", host.Press(TimeLimit + "MissionListRenderer001/m_receiveButton"));

				// MissionRewardRequest: the server pays the mission's gold and marks it rewarded.
				Assert.Null(host.Press(TimeLimit + "MissionListRenderer000/m_receiveButton"));
				Assert.True(host.StepUntil(() => Engine.Instance.InventoryManager.CurrentGold.RawValue == 12800, MaxFrames), host.Screen());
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
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_royalRankExpLabel: 450 / 500"), MaxFrames), host.Screen());
				Assert.Equal("the button is disabled", host.Press(Diary + "m_royalRankLevelUpButton"));

				// The achievement gives 100 royal rank exp: the rank-up opens.
				Assert.Null(host.Press(Diary + "_scrollViewGridAchievement/MissionListRenderer000/m_receiveButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_royalRankExpLabel: 550 / 500"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Diary + "m_royalRankLevelUpButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nowRankTitleLabel: Knight"), MaxFrames), host.Screen());
				Assert.Contains("m_royalRankExpLabel: 50 / 2,000", host.Screen());
				Assert.Equal(2, Knight(host).RoyalRank);

				// The title of a rewarded diary mission is worn: the name mark shows it.
				Assert.Null(host.Press(Diary + "m_titleTopRenderer/m_button"));
				Assert.True(host.StepUntil(() => Engine.Instance.PlayerInfo.EquippedTitle == 2001, MaxFrames), host.Screen());
				Assert.Contains("m_titleLabel: Hero of the realm", host.Screen());
				Assert.Equal(2001, Knight(host).EquippedTitle);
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

				// The release slot is taken: the bronze chest opens at once for its 50 gems.
				Assert.Null(host.Press(Chests + "m_ChestInvenSlots0/m_slotButton"));
				Assert.True(host.StepUntil(() => host.Find(Popup) != null, MaxFrames), host.Screen());
				Assert.Contains("m_costLabel: 50", host.Screen());
				Assert.Null(host.Press(Popup));
				Assert.True(host.StepUntil(() => host.Find(Ui + "GoodsRewardDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("m_goldLabel: 12,700", host.Screen());
				Assert.Equal(250, Knight(host).Gem);
				Assert.Equal(2, Knight(host).TreasureBoxes.Count);

				// The gold chest's 500 gems are more than the knight has.
				Assert.Null(host.Press(Chests + "m_ChestInvenSlots0/m_slotButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_costLabel: 500"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Popup));
				Assert.True(host.StepUntil(() => host.Screen().Contains("Not enough gem"), MaxFrames), host.Screen());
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
				Assert.Contains("m_lockSpriteLabel: Lv.30 Attain open", host.Screen());
				Assert.Null(host.Press(locked));
				host.Step(30);
				Assert.Null(host.Find(Stone));

				// A tap picks two shards (100 exp): with the stone's 30 it reaches level 1.
				Assert.Null(host.Press(Diary + "_scrollViewGridTitleKingdomStone/KingdomStoneRenderer000"));
				Assert.True(host.StepUntil(() => host.Find(Stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)"));
				host.Step(5);
				Assert.Contains("m_kingdomStoneLevelLabel: Kingdomstone level : Lv.1", host.Screen());
				Assert.Contains("m_changeCostLabel: 200", host.Screen());

				// KingdomStoneLevelupRequest2: the server spends the shards and the gold.
				Assert.Null(host.Press(Stone + "m_changeConfirmButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "GrownSuccessDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_levelLabel: Lv.1"), MaxFrames), host.Screen());
				Assert.Equal(12300, Knight(host).Gold);
				Assert.Equal(3, Knight(host).Characters[0].StackItems[2001]);
				Assert.Equal(1, Knight(host).KingdomStones[0].Level);
				Assert.Equal(30, Knight(host).KingdomStones[0].Exp);
			}
		}
	}
}
