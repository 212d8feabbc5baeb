using System;
using Assets.Script.Engine;
using Host;
using ServerLibrary.Packets;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// The challenge modes' entries as a player uses them through the host: the village's buttons
	/// and the challenge menu open each mode's dialog with its data, asked of the stand-in game
	/// server (the accounts' challenge records); a dialog's start loads the mode's battle map, where
	/// these tests stop.
	/// </summary>
	public class ChallengeTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Hud = Ui + "VillageHUDScene/";
		const string Modes = Ui + "ChallengeDialog(Clone)/m_challengeModeRenderers";
		const string RoomInput = Ui + "NormalInputDialog(Clone)/";

		/// <summary>Presses the button and waits for the dialog, and for the half second in which the menus ignore a next click.</summary>
		static void Open(GameHost host, string button, string dialog)
		{
			Assert.Null(host.Press(button));
			Assert.True(host.StepUntil(() => host.Find(Ui + dialog) != null, MaxFrames), host.Screen());
			host.Step(15);
		}

		/// <summary>Presses the start button and sees the battle of that map and mode loading.</summary>
		static void StartsOn(GameHost host, string button, int mapID, CombatType combatType)
		{
			Assert.Null(host.Press(Ui + button));
			Assert.True(host.StepUntil(() => Engine.Instance.MapID == new MapID(mapID), MaxFrames), host.Screen());
			Assert.Equal(combatType, Engine.Instance.CombatType);
		}

		static ServerData.Account Knight(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("knight");
		}

		/// <summary>Strikes until the button of the battle's result shows; during the fight, seen (if given) must hold once.</summary>
		static void FightToTheEnd(GameHost host, string resultButton, Action seen = null)
		{
			bool wasSeen = seen == null;
			for (int i = 0; i < 80 && host.Find(resultButton) == null; i++)
			{
				host.Press(Ui + "CombatHUDScene/m_combatButtonScript/NormalAttack");
				host.Step(15);
				if (!wasSeen && Record.Exception(seen) == null)
					wasSeen = true;
			}
			Assert.True(host.StepUntil(() => host.Find(resultButton) != null, MaxFrames), host.Screen());
			Assert.True(wasSeen, host.Screen());
		}

		/// <summary>The result's exit button (enabled once the result has counted up) leads back to the village, whose buttons answer once it has settled.</summary>
		static void BackToTheVillage(GameHost host, string exitButton)
		{
			Assert.True(host.StepUntil(() => host.Press(exitButton) == null, MaxFrames), host.Screen());
			Assert.True(host.StepUntil(() => host.Find(Hud + "m_challengeModeButton") != null, MaxFrames), host.Screen());
			host.Step(60);
		}

		static void EnterRoom(GameHost host, string roomID)
		{
			Assert.True(host.StepUntil(() => host.Find(Ui + "NormalInputDialog(Clone)") == null, MaxFrames), host.Screen());
			Open(host, Modes + "6", "NormalInputDialog(Clone)");
			Assert.Null(host.Type(RoomInput + "input", roomID));
			Assert.Null(host.Press(RoomInput + "m_confirmButton"));
		}

		[Fact]
		public void TheChallengeMenuListsItsModesAndJoinsARoomByItsNumber()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				string screen = host.Screen();
				foreach (string mode in new[] { "Abyss", "League", "Free for all", "Day dungeons", "Exploration", "Elite raid", "Co-op room", "Proof tower" })
					Assert.Contains("m_titleLabel: " + mode + "\n", screen);
				Assert.DoesNotContain("Map open condition", screen);
				// Its elite raid info (CoopEliteBattleInfo) holds the raid tickets that a room needs.
				Assert.True(host.StepUntil(() => Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData != null, MaxFrames));
				Assert.Equal(2, Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.TicketCount);

				EnterRoom(host, "1234");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Room id invalid"), MaxFrames), host.Screen());

				// Elite raid (1), its first map (000), room 42.
				EnterRoom(host, "10000042");
				Assert.True(host.StepUntil(() => Engine.Instance.MapID == new MapID(160601), MaxFrames), host.Screen());
				Assert.Equal(CombatType.EliteRaid, Engine.Instance.CombatType);
			}
		}

		[Fact]
		public void TheEliteRaidShowsTheRaidTicketsAndRank()
		{
			using (GameHost host = InTheVillage())
			{
				// The raid matches at any hour (EliteCoopMatchingTable): its button sparkles.
				Assert.True(host.StepUntil(() => host.Find(Hud + "m_EliteRaidEffectSprite") != null, MaxFrames), host.Screen());
				Open(host, Hud + "m_randomRaidButton", "EliteRaidDialog(Clone)");
				string screen = host.Screen();
				Assert.Contains("m_ticketCountLabel: 2", screen);
				// Morgana's 950 points rank before the knight's 800, the accounts without a record after them.
				Assert.Contains("m_rankLabel: 2/10", screen);
				Assert.Contains("m_scoreLabel: 800", screen);
				StartsOn(host, "EliteRaidDialog(Clone)/m_startButton", 160601, CombatType.EliteRaid);
			}
		}

		[Fact]
		public void TheLeagueAndTheFreeForAllShowTheRecordsAndRankings()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Modes + "1", "AsyncPVPDialog(Clone)");
				string screen = host.Screen();
				Assert.Contains("m_rankLabel: L3-2", screen);
				Assert.Contains("m_scoreLabel: 1250", screen);
				Assert.Contains("m_successiveWinLabel: 3", screen);

				Open(host, Modes + "2", "FreeForAllDialog(Clone)");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Morgana"), MaxFrames), host.Screen());
				screen = host.Screen();
				Assert.Contains("m_recordDatasLabel: 6Free for all kill count / 420Point", screen);
				Assert.Contains("m_rankingLabel: 1\n  label  m_nameLabel: Lionheart\n  label  m_scoreLabel: 420", screen);
				// The weekly rewards by ranking (RewardDescTable): first of ten is the top 10%.
				Open(host, Ui + "FreeForAllDialog(Clone)/m_rewardShowButton", "RewardsListDialog(Clone)");
				Assert.Contains("titleLabel: Top rank text 10%\n  label  descLabel0: x100\n  label  descLabel1: x50", host.Screen());
				Assert.Null(host.Press(Ui + "RewardsListDialog(Clone)/closeButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "RewardsListDialog(Clone)") == null, MaxFrames), host.Screen());
				// The friends' ranking: Morgana alone; last week's reward (20 gems, 10 honor) is taken once.
				Assert.Null(host.Press(Ui + "FreeForAllDialog(Clone)/m_tabContainer/m_grid/TabButton(Clone)#1"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rankingLabel: 1\n  label  m_nameLabel: Morgana\n  label  m_scoreLabel: 380"), MaxFrames), host.Screen());
				Assert.DoesNotContain("m_nameLabel: Lionheart\n  label  m_scoreLabel: 420", host.Screen());
				Assert.Null(host.Press(Ui + "FreeForAllDialog(Clone)/m_rewardRecieveButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_dataLabel: Reward receive gem: 20"), MaxFrames), host.Screen());
				Assert.Equal(320, Knight(host).Gem);
				Assert.Equal(50, Knight(host).HonorPoint);
				Assert.Contains("m_rewardRecieveButton (disabled)", host.Screen());
				StartsOn(host, "FreeForAllDialog(Clone)/m_confirmButton", 160301, CombatType.FreeForAll);
			}
		}

		[Fact]
		public void TheProofTowersFloorClearedOpensTheNextFloor()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Modes + "7", "ProofTowerDialog(Clone)");
				string screen = host.Screen();
				Assert.Contains("m_descLabel: The third trial.", screen);
				Assert.Contains("m_labelFloor: 1階層", screen);
				Assert.Contains("m_recommendOffenceDataLabel: 100", screen);
				// The floor's reward (EliteStageTable's group): the knight's blade.
				Assert.Contains("m_labelFloor: 1階層\n  label  m_gradeLabel: [4CB4FF]B", screen);
				// The second floor waits for the first's clear.
				Assert.Null(host.Press(Ui + "ProofTowerDialog(Clone)/m_scrollView/ProofTowerRenderer(Clone)#1"));
				Assert.Contains("m_labelFloor: 1階層", host.Screen());
				StartsOn(host, "ProofTowerDialog(Clone)/m_combatButton", 160701, CombatType.ProofTower);
				FightToTheEnd(host, Ui + "ResultDialog(Clone)/m_exitButton");
				// The floor's stage took a battle ticket and gave its gold.
				Assert.Equal(9, Knight(host).PveTickets);
				Assert.Equal(12900, Knight(host).Gold);

				BackToTheVillage(host, Ui + "ResultDialog(Clone)/m_exitButton");
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Modes + "7", "ProofTowerDialog(Clone)");
				Assert.Null(host.Press(Ui + "ProofTowerDialog(Clone)/m_scrollView/ProofTowerRenderer(Clone)#1"));
				Assert.Contains("m_labelFloor: 2階層", host.Screen());
				StartsOn(host, "ProofTowerDialog(Clone)/m_combatButton", 160702, CombatType.ProofTower);
			}
		}

		[Fact]
		public void TheInfinityTowerClimbsFloorByFloorToItsResult()
		{
			using (GameHost host = InTheVillage())
			{
				// The infinity tower opens from the village's dialog opener (a result screen's link).
				VillageHUDScene hud = host.Find(VillageHud).GetComponent<VillageHUDScene>();
				hud.StartCoroutine(hud.OpenDialog(DialogOpener.DialogOpenerType.InfinityTowerSelection));
				Assert.True(host.StepUntil(() => host.Find(Ui + "InfinityTowerChoiceDialog(Clone)") != null, MaxFrames), host.Screen());
				host.Step(5);
				Assert.Contains("m_levelLabels1: Endless Tower (hard) Lv.20", host.Screen());
				Open(host, Ui + "InfinityTowerChoiceDialog(Clone)/m_levelButtons0", "InfinityTowerDialog(Clone)");
				string screen = host.Screen();
				Assert.Contains("m_rankLabel: 2", screen);
				Assert.Contains("m_stageLabel: 12", screen);
				Assert.Contains("m_scoreLabel: 5400", screen);
				Assert.Contains("m_timeLabel: 00:12:34", screen);
				StartsOn(host, "InfinityTowerDialog(Clone)/m_startButton", 160801, CombatType.InfinityTower);
				Assert.Equal(2, Knight(host).Tickets["INFINITY_TOWER"]);

				// The first floor's wave down, the second comes; both down, the result counts them.
				FightToTheEnd(host, Ui + "ScenePVPResult/m_exitButton", () => Assert.Contains("m_titleLabel: Infinity tower floor format: 2", host.Screen()));
				Assert.Contains("m_titleLabel: 1 - 2F", host.Screen());
				Assert.Contains("m_rewardLabel: 10", host.Screen());
				Assert.Equal(50, Knight(host).HonorPoint);
				Assert.Equal(12700, Knight(host).Gold);
				BackToTheVillage(host, Ui + "ScenePVPResult/m_exitButton");
				Assert.DoesNotContain("ScenePVPResult", host.Screen());
			}
		}

		[Fact]
		public void TheGoldDungeonTakesADaysEntryForItsBattle()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Modes + "3", "DayModeSelectDialog(Clone)");
				Assert.Contains("m_countLabels0: Monday 3", host.Screen());
				Assert.Contains("m_countLabels1: Everyday 2", host.Screen());
				Open(host, Ui + "DayModeSelectDialog(Clone)/m_dayButtons1", "DayChoiceDialog(Clone)");
				Open(host, Ui + "DayChoiceDialog(Clone)/m_levelButtons1", "GoldDungeonDialog(Clone)");
				Assert.Contains("m_levelLabel: 2\n  label  m_ticketCountLabel: 2", host.Screen());
				StartsOn(host, "GoldDungeonDialog(Clone)/m_startButton", 160401, CombatType.WeekdayDungeon);
				FightToTheEnd(host, Ui + "ResultDialog(Clone)/m_exitButton");
				Assert.Contains("_rewardGoldValueLabel: Result reward gold: 5,000", host.Screen());
				Assert.Equal(17500, Knight(host).Gold);

				BackToTheVillage(host, Ui + "ResultDialog(Clone)/m_exitButton");
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Modes + "3", "DayModeSelectDialog(Clone)");
				Assert.Contains("m_countLabels1: Everyday 1", host.Screen());
			}
		}

		[Fact]
		public void TheAbyssIsAPartyBattleOfOneForADefenceTicket()
		{
			using (GameHost host = InTheVillage())
			{
				void Start(int ticketsLeft)
				{
					Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
					Open(host, Modes + "0", "AbyssDungeonChoiceDialog(Clone)");
					Assert.Null(host.Press(Ui + "AbyssDungeonPopupDialog(Clone)/m_closeButton"));
					Open(host, Ui + "AbyssDungeonChoiceDialog(Clone)/m_levelButtons1", "AbyssDungeonDialog(Clone)");
					Assert.Contains("m_strategyPointLabel: 75\n  label  m_strategyRewardCountLabel: 2", host.Screen());
					StartsOn(host, "AbyssDungeonDialog(Clone)/m_startButton", 160102, CombatType.Defence);
					Assert.Equal(ticketsLeft, Knight(host).Tickets["DEFENCE"]);
					// The waiting room, then the battle once the party of one is counted down.
					Assert.True(host.StepUntil(() => host.Find(Ui + "MultiPlayDialog(Clone)") != null, MaxFrames), host.Screen());
				}
				Start(4);
				FightToTheEnd(host, Ui + "ScenePVPResult/m_exitButton");
				Assert.Contains("m_titleLabel: Result win", host.Screen());
				Assert.Contains("m_rewardLabel: Lv.12 +600 EXP  14500 G", host.Screen());
				Assert.Contains(Knight(host).Characters[0].MapClears, clear => clear.MapID == 160102);
				Assert.Equal(14500, Knight(host).Gold);
				BackToTheVillage(host, Ui + "ScenePVPResult/m_exitButton");
				Assert.Contains("m_goldLabel: 14,500", host.Screen());

				// The abyss has no revive: the knight's fall, told to the game server, ends the party's battle lost.
				Start(3);
				Assert.True(host.StepUntil(() => host.Find(Ui + "MultiPlayDialog(Clone)") == null && !Engine.Instance.UserControlHalt.Halt, MaxFrames), host.Screen());
				Engine.Instance.Player.Die();
				Assert.True(host.StepUntil(() => host.Find(Ui + "ScenePVPResult/m_exitButton") != null, MaxFrames), host.Screen());
				Assert.Contains("m_titleLabel: Result lose", host.Screen());
				Assert.Contains("m_rewardLabel: Lv.12 +0 EXP  14500 G", host.Screen());
				Assert.Equal(14500, Knight(host).Gold);
				BackToTheVillage(host, Ui + "ScenePVPResult/m_exitButton");
			}
		}

		[Fact]
		public void AnExplorationIsPlayedToItsEnd()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, Hud + "m_exploreButton", "ExplorationChoiceDialog(Clone)");
				Assert.Contains("m_levelLabels0: Misty Forest Lv.10", host.Screen());
				StartsOn(host, "ExplorationChoiceDialog(Clone)/m_levelButtons0", 160501, CombatType.Exploration);
				// The map takes two battle tickets; its monsters all down, the server ends it with its reward.
				Assert.Equal(8, Knight(host).PveTickets);
				FightToTheEnd(host, Ui + "ScenePVPResult/m_exitButton");
				Assert.Contains("m_titleLabel: Result win", host.Screen());
				Assert.Contains("m_rewardLabel: Lv.12 +500 EXP  14000 G", host.Screen());
				Assert.Equal(2300, Knight(host).Characters[0].Exp);
				Assert.Contains(Knight(host).Characters[0].Items, item => item.ItemTableID == 100201 && !item.Equip);
				BackToTheVillage(host, Ui + "ScenePVPResult/m_exitButton");
				// (The level table's cap of the account's highest character, the knight at Lv.12.)
				Assert.Contains("m_ticketLabel: 8/25", host.Screen());
			}
		}

		[Fact]
		public void AnAccountWithoutTicketsOrTheClearsIsToldSo()
		{
			using (GameHost host = InTheVillage("sorceress"))
			{
				// The proof tower opens after the abyss gate, which Morgana has not cleared.
				Open(host, Hud + "m_challengeModeButton", "ChallengeDialog(Clone)");
				Assert.Contains("m_requireLevelLabel: Map open condition: Defence [2] Abyss Gate", host.Screen());

				// Her gold dungeon has no entry left today: its start button stays off.
				Open(host, Modes + "3", "DayModeSelectDialog(Clone)");
				Open(host, Ui + "DayModeSelectDialog(Clone)/m_dayButtons0", "DayChoiceDialog(Clone)");
				Open(host, Ui + "DayChoiceDialog(Clone)/m_levelButtons0", "GoldDungeonDialog(Clone)");
				Assert.Contains("m_ticketCountLabel: 0", host.Screen());
				Assert.Equal("the button is disabled", host.Press(Ui + "GoldDungeonDialog(Clone)/m_startButton"));

				// An abyss room needs a defence ticket.
				EnterRoom(host, "20000042");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough challange mode ticket"), MaxFrames), host.Screen());
				host.Step(15);
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));

				// None of the free-for-all's 5 tickets left: the next comes in the half hour told at the
				// selection (the formula table's), on the game server as on the client.
				Open(host, Modes + "2", "FreeForAllDialog(Clone)");
				Assert.Matches("m_ticketCountLabel: 0/5\n  label  m_ticketTimerLabel: 00:29:[0-5][0-9]\n", host.Screen());
				ServerData.Account sorceress = host.Servers.Data.FindByLoginName("sorceress");
				sorceress.TicketEnds["FREE_FOR_ALL"] -= 1800;
				Assert.Null(host.Press(Ui + "FreeForAllDialog(Clone)/m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("Not enough challange mode ticket / Enter using gam"), MaxFrames), host.Screen());

				// An exploration needs the map's battle tickets: the game server refuses its start.
				Open(host, Hud + "m_exploreButton", "ExplorationChoiceDialog(Clone)");
				Assert.Null(host.Press(Ui + "ExplorationChoiceDialog(Clone)/m_levelButtons0"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("Not enough tickets for this mode."), MaxFrames), host.Screen());
				Assert.Equal(MapID.Invalid, Engine.Instance.MapID);
				Assert.Equal(1, sorceress.Tickets["FREE_FOR_ALL"]);
			}
		}
	}
}
