using System.Collections.Generic;
using Assets.Script.Engine;
using Host;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// Notices, events, attendance, names, the system menu and the community buttons as a player
	/// uses them through the host, against the stand-in servers and their data file.
	/// </summary>
	public class EventTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Hud = Ui + "VillageHUDScene/";
		const string Menu = Hud + "m_hideSpriteRight/CommonMenuBar(Clone)/";
		const string NoticePopUp = Ui + "EventNoticeDialog(Clone)/";
		const string Attend = Ui + "AttendDialog(Clone)";

		/// <summary>The data file's account of these jobs: on an attendance board, with a rename scroll in its mail.</summary>
		static ServerData.Account Herald(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("herald");
		}

		/// <summary>What the stand-in servers log from now on: the requests they did not answer.</summary>
		static List<string> Unanswered(GameHost host)
		{
			List<string> log = new List<string>();
			host.Servers.Log = log.Add;
			return log;
		}

		[Fact]
		public void TheEventButtonTheMainNoticeAndTheBannerShowTheWebServersPagesInThePopUp()
		{
			using (GameHost host = InTheVillage())
			{
				List<string> unanswered = Unanswered(host);
				foreach (string button in new[] { Hud + "m_eventButton", Menu + "commonButtonsGrid/menuRenderer8/m_button", Hud + "m_banner" })
				{
					Assert.Null(host.Press(button));
					Assert.True(host.StepUntil(() => host.Find(NoticePopUp + "m_closeButton") != null, MaxFrames), host.Screen());
					host.Step(30);
					Assert.Contains("m_titleLabel: Push title notice", host.Screen());
					Assert.Null(host.Press(NoticePopUp + "m_closeButton"));
					host.Step(2);
					Assert.Null(host.Find(NoticePopUp));
				}
				Assert.Empty(unanswered);
			}
		}

		[Fact]
		public void TheFirstLoginOfADayTakesTheNextAttendanceDayWhoseRewardComesByMail()
		{
			using (GameHost host = InTheVillage("herald"))
			{
				// Day 3 of the board: the server mails its 300 gold and the board opens on the way in.
				Assert.True(host.StepUntil(() => host.Find(Attend) != null, MaxFrames), host.Screen());
				host.Step(10);
				string screen = host.Screen();
				Assert.Contains("m_infoLabel: Reward send mail box", screen);
				Assert.Contains("m_dayLabel: 3\n  label  m_countLabel: x300", screen);
				Assert.Contains("m_mailBoxCount: 2", screen);
				Assert.Equal(3, Engine.Instance.AttendCount);
				Assert.Equal(3, Herald(host).AttendCount);

				// A tap stamps the day, the next closes the board; the HUD's button opens it again.
				Assert.Null(host.Press(Attend));
				host.Step(30);
				Assert.Null(host.Press(Attend));
				Assert.True(host.StepUntil(() => host.Find(Attend) == null, MaxFrames), host.Screen());
				host.Step(20);
				Assert.Null(host.Press(Hud + "m_attendButton"));
				Assert.True(host.StepUntil(() => host.Find(Attend) != null, MaxFrames), host.Screen());
				host.Step(30);
				Assert.Null(host.Press(Attend));
				Assert.True(host.StepUntil(() => host.Find(Attend) == null, MaxFrames), host.Screen());
				host.Step(20);

				// The reward is received from the mailbox.
				Assert.Null(host.Press(Hud + "m_mailBoxButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rewardTypeInfo: Gold 300"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "MailBoxDialog(Clone)/ScrollView/scrollViewWrap/Row0/m_receiveButton"));
				Assert.True(host.StepUntil(() => Herald(host).Gold == 3300, MaxFrames), host.Screen());
			}
		}
	}
}
