using Assets.Script.Engine;
using Host;
using ServerLibrary.Packets;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// The single battle as a player plays it through the host: the village's combat button, the
	/// world map, a stage's room, the stage's scene with its HUD and monsters, its result and the
	/// way back, against the stand-in servers. Each test boots and walks into the village as the
	/// data file's knight (10 battle tickets; a stage takes 4).
	/// </summary>
	public class BattleTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Room = Ui + "CreateRoomDialog(Clone)/";
		const string Buttons = Ui + "CombatHUDScene/m_combatButtonScript/";
		const string Result = Ui + "ResultDialog(Clone)/";

		static ServerData.Account Knight(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("knight");
		}

		/// <summary>From the village (or its world map), the world map's first stage's room.</summary>
		static void OpenRoom(GameHost host)
		{
			string stage = Ui + "WorldMapDialog(Clone)/_WorldMapRenderer(Clone)/m_button";
			if (host.Find(stage) == null)
				Assert.Null(host.Press(VillageHud + "/m_combatButton"));
			Assert.True(host.StepUntil(() => host.Find(stage) != null, MaxFrames), host.Screen());
			Assert.Null(host.Press(stage));
			Assert.True(host.StepUntil(() => host.Screen().Contains("m_subTitleLabel: Stage Forest Road"), MaxFrames), host.Screen());
		}

		/// <summary>From the village, the world map's first stage's room (or the room's next stage), started: its scene loads.</summary>
		internal static void StartStage(GameHost host, bool next = false)
		{
			OpenRoom(host);
			if (next)
				Assert.Null(host.Press(Room + "nextStageButton"));
			Assert.Null(host.Press(Room + "startButton"));
		}

		internal static void InTheStage(GameHost host, string scene)
		{
			Assert.True(host.StepUntil(() => host.Find(Buttons + "NormalAttack") != null && Engine.Instance.Player != null && host.Screen().Contains("-- scene " + scene), MaxFrames), host.Screen());
		}

		/// <summary>Strikes with the attack button (a skill now and then) until the stage's result shows.</summary>
		internal static void FightToTheResult(GameHost host)
		{
			for (int i = 0; i < 60 && host.Find(Result + "m_exitButton") == null; i++)
			{
				Assert.Null(host.Press(Buttons + (i % 8 == 7 ? "Skill1" : "NormalAttack")));
				host.Step(15);
			}
			Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") != null, MaxFrames), host.Screen());
		}

		[Fact]
		public void AStageRoomStartsItsStageForItsTicketsUntilTheyRunShort()
		{
			using (GameHost host = InTheVillage())
			{
				// BattleStart takes 4 tickets a start; each start is given up from the pause menu.
				for (int tickets = 6; tickets >= 2; tickets -= 4)
				{
					StartStage(host);
					// The map's first stage is open, the second waits for its clear.
					Assert.Contains("m_nameLabel: Forest Road\n  button " + Ui + "WorldMapDialog(Clone)/_WorldMapRenderer(Clone)/m_button\n", host.Screen());
					Assert.Contains("m_nameLabel: Wolf Den\n  button " + Ui + "WorldMapDialog(Clone)/_WorldMapRenderer(Clone)#1/m_button (disabled)", host.Screen());
					InTheStage(host, "Stage_1_1");
					Assert.Equal(tickets, Knight(host).PveTickets);
					Assert.Equal(tickets, Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE));
					Assert.Null(host.Press(Ui + "CombatHUDScene/m_pauseButton"));
					host.Step(10);
					Assert.Null(host.Press(Ui + "SystemDialog(Clone)/_Button3"));
					host.Step(10);
					Assert.Contains("InfoLabel: Leave the battle and go back to the village?", host.Screen());
					Assert.Null(host.Press(Ui + "SystemDialog(Clone)/NormalDialog(Clone)/ConfirmButton"));
					Assert.True(host.StepUntil(() => host.Find(VillageHud + "/m_combatButton") != null && host.Find(Ui + "SystemDialog(Clone)") == null, MaxFrames), host.Screen());
				}

				// Two tickets left: the room refuses and says so.
				StartStage(host);
				Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("InfoLabel: Not enough ticket", host.Screen());
				Assert.Equal(2, Knight(host).PveTickets);
				Assert.Equal(12500, Knight(host).Gold);

				// Twenty minutes on, the client and the game server have each counted a ticket every ten minutes
				// (the formula table's Normal_Refresh_Sec, the data file's TicketRefillSec): the start takes the four.
				Knight(host).PveTicketEnd -= 1200;
				UnityEngine.StandInHost.Step(600f);
				UnityEngine.StandInHost.Step(600f);
				Assert.Equal(4, Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE));
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				host.Step(15);
				Assert.Null(host.Press(Room + "startButton"));
				InTheStage(host, "Stage_1_1");
				Assert.Equal(0, Knight(host).PveTickets);
			}
		}

		[Fact]
		public void TheHudsButtonsFightTheStagesMonstersWhoStrikeBack()
		{
			using (GameHost host = InTheVillage())
			{
				StartStage(host);
				InTheStage(host, "Stage_1_1");
				// The wolves bite while the knight waits.
				CreatureScript player = Engine.Instance.Player;
				Assert.True(host.StepUntil(() => player.Hp.RawValue < player.Stat.TotalMaxHp.Int, MaxFrames), host.Screen());

				// The potion button uses the worn healing potion: 50 health back (its option), one potion
				// less on the HUD and on the server (UseHpPotion).
				int hp = player.Hp.RawValue;
				Assert.Contains("m_hpPotionCountLabel: 5", host.Screen());
				Assert.Null(host.Press(Buttons + "m_potionButton"));
				Assert.Equal(System.Math.Min(hp + 50, player.Stat.TotalMaxHp.Int), player.Hp.RawValue);
				Assert.Contains("m_hpPotionCountLabel: 4", host.Screen());
				Assert.True(host.StepUntil(() => Knight(host).Characters[0].StackItems[200601] == 4, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => player.Hp.RawValue < player.Stat.TotalMaxHp.Int, MaxFrames), host.Screen());
				FightToTheResult(host);

				// Three wolves down, each paying the map's monster gold; their bites took some health.
				Assert.Equal(3, Engine.Instance.CombatRecorder.CatchMonsterCount);
				Assert.Equal(60, Engine.Instance.CombatRecorder.GetTotalWinGold().RawValue);
				Assert.Contains("goldLabel: 60", host.Screen());
				Assert.InRange(player.Hp.RawValue, 1, player.Stat.TotalMaxHp.Int - 1);

				// Cleared with three stars: the room shows its reward list (the knight's blade), the sweep
				// tickets (ExtinctStageCheck) and the chapter's clear reward at one clear of two.
				Assert.True(host.StepUntil(() => host.Press(Result + "m_exitButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Find(VillageHud + "/m_combatButton") != null, MaxFrames), host.Screen());
				OpenRoom(host);
				string screen = host.Screen();
				Assert.Contains("m_gradeLabel: [4CB4FF]B\n  label  _rewardTitleLabel", screen);
				Assert.Contains("m_extinctOwnTicketCountLabel: 3/5", screen);
				Assert.Contains("m_stageClearRewardProgressbarLabel: Stage clear reward progressbar format: 1 2", screen);
				Assert.Contains(Room + "m_clearRewardPanel/m_stageClearRewardGetButton (disabled)", screen);

				// The sweep: a sweep ticket and 4 battle tickets for the stage's gold, exp and blade; its
				// clear is the second, so the clear reward's button takes its 20 gems.
				Assert.Null(host.Press(Room + "m_extinct1StageButton"));
				string rewards = "UI Root_Start/PassRewardDialog(Clone)";
				Assert.True(host.StepUntil(() => host.Find(rewards) != null, MaxFrames), host.Screen());
				Assert.Contains("m_expLabel: 120\n  label  m_goldLabel: 300", host.Screen());
				Assert.Contains("m_extinctOwnTicketCountLabel: 2/5", host.Screen());
				Assert.Equal(2, Knight(host).PveTickets);
				Assert.Equal(13160, Knight(host).Gold);
				Assert.Equal(8, Knight(host).Characters[0].Items.Count);
				Assert.Null(host.Press(rewards));
				Assert.True(host.StepUntil(() => host.Press(Room + "m_clearRewardPanel/m_stageClearRewardGetButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => Knight(host).Gem == 320, MaxFrames), host.Screen());
				// Taken, the story mission starts over: the count from 0 and the button off.
				Assert.True(host.StepUntil(() => host.Screen().Contains("progressbar format: 0 2"), MaxFrames), host.Screen());
				Assert.Contains(Room + "m_clearRewardPanel/m_stageClearRewardGetButton (disabled)", host.Screen());

				// The extension: two places more for 20 and 30 gems (ExpandExtinctTicketTable's steps).
				Assert.Null(host.Press(Room + "m_extinctTicketExtentionButton"));
				Assert.Null(host.Press("UI Root_Start/PassTicketBuyDialog(Clone)/m_plusButton"));
				Assert.Null(host.Press("UI Root_Start/PassTicketBuyDialog(Clone)/m_buyButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_extinctOwnTicketCountLabel: 4/7"), MaxFrames), host.Screen());
				Assert.Equal(270, Knight(host).Gem);

				// Two battle tickets left: auto play finds no run to play, and a sweep says so.
				Assert.Null(host.Press(Room + "m_autoPlayStage"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Linked auto play recommends check"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Linked auto play possible count not have"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.Null(host.Press(Room + "m_extinct1StageButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough ticket"), MaxFrames), host.Screen());
				Assert.Equal(4, Knight(host).ExtinctTickets);
			}
		}

		[Fact]
		public void AClearedStagesRewardReachesTheVillageAndADeathOffersARevive()
		{
			using (GameHost host = InTheVillage())
			{
				StartStage(host);
				InTheStage(host, "Stage_1_1");
				FightToTheResult(host);

				// BattleEnd: the stage's 300 gold and 120 exp with the 60 gold the wolves paid, and its blade.
				string screen = host.Screen();
				Assert.Contains("_rewardGoldValueLabel: Result reward gold: 360", screen);
				Assert.Contains("_rewardEXPValueLabel: Result reward exp: 120", screen);
				Assert.Contains("m_gradeLabel: [4CB4FF]B", screen);
				Assert.Equal(12860, Knight(host).Gold);
				Assert.Equal(1920, Knight(host).Characters[0].Exp);
				Assert.Equal(7, Knight(host).Characters[0].Items.Count);
				// The gauge rises from the Lv.12's 1,800 exp to 1,920 of the level table's 3,600.
				Assert.Contains("_expLabel: 50.00%", screen);
				Assert.True(host.StepUntil(() => host.Screen().Contains("_expLabel: 53.33%"), MaxFrames), host.Screen());
				Assert.True(Engine.Instance.IsClearedMap(new MapID(1001)));

				// The result's next stage opens its room; the result closes as that stage loads.
				// The buttons unlock once the exp bar has filled (about 2 s).
				Assert.True(host.StepUntil(() => host.Press(Result + "m_nextStageButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_subTitleLabel: Stage Wolf Den"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Room + "startButton"));
				InTheStage(host, "Stage_1_2");
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") == null, MaxFrames), host.Screen());

				// The next stage's boss fells an idle knight: a revive costs 50 gems (BattleRevive).
				for (int i = 0; i < 40 && host.Find(Ui + "RespawnDialog(Clone)") == null; i++)
				{
					Assert.Null(host.Press(Buttons + "NormalAttack"));
					host.Step(15);
				}
				Assert.True(host.StepUntil(() => host.Find(Ui + "RespawnDialog(Clone)/m_reviveButton") != null, 3 * MaxFrames), host.Screen());
				Assert.Contains("m_costLabel: 50", host.Screen());
				Assert.Null(host.Press(Ui + "RespawnDialog(Clone)/m_reviveButton"));
				Assert.True(host.StepUntil(() => !Engine.Instance.Player.IsDead, MaxFrames), host.Screen());
				Assert.Equal(250, Knight(host).Gem);

				// The second death ends the stage as a defeat.
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") != null, 3 * MaxFrames), host.Screen());
				Assert.Contains("Result reward gold: 0", host.Screen());
				Assert.Equal(12860, Knight(host).Gold);

				// A retry needs 4 tickets where 2 are left: the room says so.
				// The buttons unlock once the exp bar has filled (about 2 s).
				Assert.True(host.StepUntil(() => host.Press(Result + "m_retryButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_subTitleLabel: Stage Wolf Den"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Room + "startButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough ticket"), MaxFrames), host.Screen());
				Assert.Equal(2, Knight(host).PveTickets);

				// The result's world map goes back to the village (the first stage's gold shown), whose world
				// map opens at the stages' category; a stage is chosen from it (its room refuses now).
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.Null(host.Press(Room + "m_container/TopGoodsBar(Clone)/m_exitButton"));
				Assert.Null(host.Press(Result + "m_worldMapButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "WorldMapDialog(Clone)") != null && host.Screen().Contains("m_titleLabel: 1-1"), MaxFrames), host.Screen());
				Assert.Contains("m_goldLabel: 12,860", host.Screen());
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") == null, MaxFrames), host.Screen());
				StartStage(host, true);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough ticket"), MaxFrames), host.Screen());
			}
		}
	}
}
