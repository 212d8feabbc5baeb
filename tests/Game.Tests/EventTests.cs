using System.Collections.Generic;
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
	}
}
