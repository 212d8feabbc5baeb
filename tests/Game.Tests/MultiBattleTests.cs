using System;
using System.IO;
using Assets.Script.Engine;
using Host;
using ServerLibrary.Packets;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// The multiplayer battles as a player plays them through the host: a party's room (the elite
	/// raid's own, or one joined by its number), its battle and result, and a league match, against
	/// the stand-in game server, which plays the matchmaking and the other players from its data file.
	/// </summary>
	public class MultiBattleTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Room = Ui + "MultiPlayDialog(Clone)/";
		const string Result = Ui + "ScenePVPResult/";

		static ServerData.Account Account(GameHost host, string login)
		{
			return host.Servers.Data.FindByLoginName(login);
		}

		static void Open(GameHost host, string button, string dialog)
		{
			Assert.Null(host.Press(button));
			Assert.True(host.StepUntil(() => host.Find(Ui + dialog) != null, MaxFrames), host.Screen());
			host.Step(15);
		}

		static void EnterRoom(GameHost host, string roomID)
		{
			Open(host, VillageHud + "/m_challengeModeButton", "ChallengeDialog(Clone)");
			Open(host, Ui + "ChallengeDialog(Clone)/m_challengeModeRenderers6", "NormalInputDialog(Clone)");
			Assert.Null(host.Type(Ui + "NormalInputDialog(Clone)/input", roomID));
			Assert.Null(host.Press(Ui + "NormalInputDialog(Clone)/m_confirmButton"));
		}

		/// <summary>Presses the button once its screen has shown (a dialog ignores clicks while it fades in), back to the village.</summary>
		static void BackInTheVillage(GameHost host, string button)
		{
			host.Step(15);
			Assert.Null(host.Press(button));
			Assert.True(host.StepUntil(() => host.Find(VillageHud + "/m_challengeModeButton") != null && Engine.Instance.VillageNetworkIsAlive, MaxFrames), host.Screen());
			host.Step(30);
		}

		[Fact]
		public void ARoomJoinedByItsNumberFightsItsRaidWithItsHostToTheResult()
		{
			using (GameHost host = InTheVillage())
			{
				// No room 43 is open: the battle's loading says so and leads back.
				EnterRoom(host, "10000043");
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Room id not exist"), MaxFrames), host.Screen());
				BackInTheVillage(host, Ui + "NormalDialog(Clone)/ConfirmButton");

				// Morgana hosts room 42 of the elite raid.
				EnterRoom(host, "10000042");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_playerNameLabels1: Morgana") && host.Screen().Contains("m_roomIDLabel: 10000042"), MaxFrames), host.Screen());
				Assert.Equal(CombatType.EliteRaid, Engine.Instance.CombatType);
				Assert.Null(host.Press(Room + "m_startButton"));
				// The countdown, then the battle starts (ReadyToStart): the HUD's buttons wake.
				string attack = Ui + "CombatHUDScene/m_combatButtonScript/NormalAttack";
				Assert.True(host.StepUntil(() => host.Find(Room) == null && host.Find(attack)?.GetComponent<UIButton>().isEnabled == true, MaxFrames), host.Screen());
				Assert.Equal(1, Account(host, "knight").Tickets["ELITE_RAID"]);
				// Morgana waited for the start as the knight did: no wolf is hit yet.
				Assert.True(host.StepUntil(() => !Engine.Instance.UserControlHalt.Halt, MaxFrames), host.Screen());
				Assert.DoesNotContain(Engine.Instance.CreatureRepository.Targets, creature => creature.AccDamageToMonsters > 0);
				for (int i = 0; i < 60 && host.Find(Result + "m_exitButton") == null; i++)
				{
					// (Once the last wolf falls, the buttons rest until the result.)
					host.Press(attack);
					host.Step(15);
				}
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") != null, MaxFrames), host.Screen());
				// Morgana, an AI player that the knight's client drives, fought beside him, and his blows landed too.
				Assert.Contains(Engine.Instance.CreatureRepository.Targets, creature => creature.Name == "Morgana" && creature.AccDamageToMonsters > 0);
				Assert.True(Engine.Instance.Player.AccDamageToMonsters > 0);
				// A party of two won; the raid's 400 exp and 900 gold came to the knight's 12,500.
				Assert.Contains("m_titleLabel: Result win", host.Screen());
				Assert.Contains("m_rewardLabel: Lv.12 +400 EXP  13400 G\n  label  m_rankLabel: 2", host.Screen());
				Assert.Equal(5, Account(host, "knight").Challenge.EliteRaidWins);
				BackInTheVillage(host, Result + "m_exitButton");
				Assert.Contains("m_goldLabel: 13,400", host.Screen());

				// The raid has no revive: once the knight and Morgana have fallen, the game server, told by the client, ends it lost.
				EnterRoom(host, "10000042");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_playerNameLabels1: Morgana"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Room + "m_startButton"));
				Assert.True(host.StepUntil(() => host.Find(Room) == null && host.Find(attack)?.GetComponent<UIButton>().isEnabled == true && !Engine.Instance.UserControlHalt.Halt, MaxFrames), host.Screen());
				Engine.Instance.Player.Die();
				host.Step(15);
				System.Linq.Enumerable.First(Engine.Instance.CreatureRepository.Targets, creature => creature.Name == "Morgana").Die();
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") != null, MaxFrames), host.Screen());
				Assert.Contains("m_titleLabel: Result lose", host.Screen());
				Assert.Contains("m_rewardLabel: Lv.12 +0 EXP  13400 G", host.Screen());
				Assert.Equal(5, Account(host, "knight").Challenge.EliteRaidWins);
			}
		}

		[Fact]
		public void TheEliteRaidOpensARoomOfItsOwnThatCanBeLeft()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, VillageHud + "/m_randomRaidButton", "EliteRaidDialog(Clone)");
				Assert.Null(host.Press(Ui + "EliteRaidDialog(Clone)/m_startButton"));
				// The next room after the data file's 42.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_roomIDLabel: 10000043"), MaxFrames), host.Screen());
				Assert.Contains("m_playerNameLabels0: Lionheart", host.Screen());
				BackInTheVillage(host, Room + "m_exitButton");
				Assert.Equal(2, Account(host, "knight").Tickets["ELITE_RAID"]);
			}
		}

		[Fact]
		public void ALeagueMatchAgainstTheNearestRankedKnightMovesTheScore()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, VillageHud + "/m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Ui + "ChallengeDialog(Clone)/m_challengeModeRenderers1", "AsyncPVPDialog(Clone)");
				Assert.Null(host.Press(Ui + "AsyncPVPDialog(Clone)/m_startButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("enemyNameLabel: Morgana"), MaxFrames), host.Screen());
				Assert.Equal(4, Account(host, "knight").Tickets["PVP"]);
				// Morgana's AI strikes the idle knight down: a loss costs 10 points and brings 5 honor.
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") != null, 3 * MaxFrames), host.Screen());
				Assert.Contains("m_titleLabel: Result lose", host.Screen());
				Assert.Contains("m_rewardLabel: 5\n  label  m_rankLabel: 2 -> 2 (-10)", host.Screen());
				Assert.Equal(1240, Account(host, "knight").Challenge.LeagueScore);
				Assert.Equal(45, Account(host, "knight").HonorPoint);
				BackInTheVillage(host, Result + "m_exitButton");
			}
		}

		[Fact]
		public void AFreeForAllAgainstTheNearestRankedKnightsEndsWithTheirKills()
		{
			using (GameHost host = InTheVillage())
			{
				Open(host, VillageHud + "/m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Ui + "ChallengeDialog(Clone)/m_challengeModeRenderers2", "FreeForAllDialog(Clone)");
				Assert.Null(host.Press(Ui + "FreeForAllDialog(Clone)/m_confirmButton"));
				// Morgana and Gawain (the nearest in score) fight the idle knight and each other, on the HUD's board.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Gawain\n  label  m_killLabel"), MaxFrames), host.Screen());
				Assert.Equal(4, Account(host, "knight").Tickets["FREE_FOR_ALL"]);
				Assert.True(host.StepUntil(() => host.Find(Result + "m_exitButton") != null, 3 * MaxFrames), host.Screen());
				// The board's first row: one or two kills (the knight's and perhaps the other AI's), 10 points each;
				// the knight's fall costs 5 points and brings 5 honor.
				Assert.Matches("m_rankLabel: 1\n.*\n  label  m_killLabel: (?<kills>[12])Kill notice\n  label  m_countLabel: \\k<kills>0Score notice", host.Screen());
				Assert.Contains("m_titleLabel: Result lose - Free for all kill count 0", host.Screen());
				Assert.Contains("m_rewardLabel: 5\n  label  m_rankLabel: 1 -> 1 (-5)", host.Screen());
				Assert.Equal(415, Account(host, "knight").Challenge.FreeForAllScore);
				Assert.Equal(45, Account(host, "knight").HonorPoint);
				BackInTheVillage(host, Result + "m_exitButton");
			}
		}

		[Fact]
		public void AGuildBattleFromTheGuildMapIsWonByTheSideLeftStanding()
		{
			using (GameHost host = InTheVillage())
			{
				// In the battle's hours (the GuildBattleTimeTable's 20:00 to 22:00) by the game server's clock.
				Util.SetServerTime(new System.DateTimeOffset(System.DateTime.Today.AddHours(21)).ToUnixTimeSeconds());
				// RoundTable (the knight's once he joins, four members) against Avalon, from its map's versus window.
				Open(host, VillageHud + "/m_guildButton", "GuildListDialog(Clone)");
				foreach (string button in new[] { "GuildListDialog(Clone)/ScrollView/recommendGuildList/Row0/m_joinButton", "NormalDialog(Clone)/ConfirmButton", "NormalDialog(Clone)/ConfirmButton",
					"GuildMapDialog(Clone)/GuildVersusButton", "GuildVersusDialog(Clone)/m_confirmButton" })
				{
					host.Step(20);
					Assert.True(host.StepUntil(() => host.Press(Ui + button) == null, MaxFrames), button + "\n" + host.Screen());
				}
				// The knight and Morgana against Percival, as the AI fights it out: the side left standing wins; its guild
				// takes its kills' 10 points each and 30 for the win, and a win brings the knight 500 gold.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Perciv...\n  label  m_killLabel: "), MaxFrames), host.Screen());
				Assert.Equal(2, Account(host, "knight").Tickets["GUILD_BATTLE"]);
				const string WindowRoot = "UI Root_Start/GuildBattleInGameDialog(Clone)", Window = WindowRoot + "/";
				// The window's countdown over, the knight's blows reach Percival across the sides' rows.
				Assert.True(host.StepUntil(() => host.Find(WindowRoot) == null, 3 * MaxFrames), host.Screen());
				StringWriter log = new StringWriter();
				TextWriter output = Console.Out;
				Console.SetOut(log);
				try
				{
					for (int i = 0; i < 40 && !log.ToString().Contains("damage Lionheart -> Percival") && host.Find(WindowRoot) == null; i++)
					{
						host.Press(Ui + "CombatHUDScene/m_combatButtonScript/NormalAttack");
						host.Step(15);
					}
				}
				finally
				{
					Console.SetOut(output);
				}
				Assert.Contains("damage Lionheart -> Percival", log.ToString());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rankingLabel: "), 3 * MaxFrames), host.Screen());
				bool won = Account(host, "knight").Gold == 13000;
				Assert.Contains(won ? "m_scoreLabel: 500" : "m_scoreLabel: 460", host.Screen());
				Assert.Contains(won ? "m_goldLabel: 500" : "m_goldLabel: 0", host.Screen());
				Assert.Equal(won ? 500 : 460, host.Servers.Data.Guilds.Find(g => g.GuildID == 501).BattleScore);
				// Avalon: Percival's kills (the knight's fall before Morgana's blow is one), and the win's 30 if he stands last.
				Assert.Contains(host.Servers.Data.Guilds.Find(g => g.GuildID == 502).BattleScore, won ? new long[] { 210, 220 } : new long[] { 260 });
				Assert.Equal(won ? 13000 : 12500, Account(host, "knight").Gold);
				BackInTheVillage(host, Window + "m_exitButton");
				// The window closed as the village opened, which shows the gold the battle left.
				Assert.Null(host.Find(WindowRoot));
				Assert.Contains(won ? "m_goldLabel: 13,000" : "m_goldLabel: 12,500", host.Screen());
			}
		}

		[Fact]
		public void AnAccountWithoutTicketsIsRefusedItsMatches()
		{
			using (GameHost host = InTheVillage("sorceress"))
			{
				Open(host, VillageHud + "/m_challengeModeButton", "ChallengeDialog(Clone)");
				Open(host, Ui + "ChallengeDialog(Clone)/m_challengeModeRenderers1", "AsyncPVPDialog(Clone)");
				Assert.Null(host.Press(Ui + "AsyncPVPDialog(Clone)/m_startButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough tickets to enter."), MaxFrames), host.Screen());
				host.Step(15);
				// (The game server's refusal: the client's ErrorTable text, in a notice over the UI root.)
				Assert.Null(host.Press("UI Root_Start/NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => !host.Screen().Contains("Not enough tickets to enter."), MaxFrames), host.Screen());

				// The guild battle's start (GuildVersusDialog's) asks for a guild battle ticket the same way.
				Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>().CreateGuildRoomStartEvent(new MapID(1000041), CombatTicketType.NormalTicket);
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough tickets to enter."), MaxFrames), host.Screen());
				Assert.Equal(MapID.Invalid, Engine.Instance.MapID);
			}
		}
	}
}
