using System;
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;
using Host;
using UnityEngine;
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

		/// <summary>The data file's account of these jobs: on an attendance board, with a rename scroll and a knightage rename ticket in its mail.</summary>
		static ServerData.Account Herald(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("herald");
		}

		/// <summary>The herald in the village, its attendance board stamped and closed.</summary>
		static GameHost HeraldInTheVillage()
		{
			GameHost host = InTheVillage("herald");
			Assert.True(host.StepUntil(() => host.Find(Attend) != null, MaxFrames), host.Screen());
			CloseTheBoard(host, 2);
			return host;
		}

		/// <summary>Taps the attendance board until it closes: a first showing stamps the day at the first tap.</summary>
		static void CloseTheBoard(GameHost host, int taps)
		{
			for (int i = 0; i < taps; i++)
			{
				host.Step(30);
				Assert.Null(host.Press(Attend));
			}
			Assert.True(host.StepUntil(() => host.Find(Attend) == null, MaxFrames), host.Screen());
			host.Step(20);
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
				Assert.Contains("m_mailBoxCount: 3", screen);
				Assert.Equal(3, Engine.Instance.AttendCount);
				Assert.Equal(3, Herald(host).AttendCount);

				// A tap stamps the day, the next closes the board; the HUD's button opens it again, stamped.
				CloseTheBoard(host, 2);
				Assert.Null(host.Press(Hud + "m_attendButton"));
				Assert.True(host.StepUntil(() => host.Find(Attend) != null, MaxFrames), host.Screen());
				CloseTheBoard(host, 1);

				// The reward is received from the mailbox.
				Assert.Null(host.Press(Hud + "m_mailBoxButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rewardTypeInfo: Gold 300"), MaxFrames), host.Screen());
				Assert.Contains("m_mailInfoLabel: [D1D3D2]Day 3 of attendance.", host.Screen());
				Assert.Null(host.Press(Ui + "MailBoxDialog(Clone)/ScrollView/scrollViewWrap/Row0/m_receiveButton"));
				Assert.True(host.StepUntil(() => Herald(host).Gold == 3300, MaxFrames), host.Screen());
			}
		}

		[Fact]
		public void ARenameScrollAndAKnightageTicketFromTheMailRenameTheCharacterAndTheAccountUnderTheNameRules()
		{
			using (GameHost host = HeraldInTheVillage())
			{
				// The scroll waits in the mailbox's second tab; receiving it opens the rename dialog on the played character.
				OpenTheSecondMailTab(host);
				Assert.Contains("m_mailInfoLabel: [D1D3D2]A scroll to rename one of your knights.", host.Screen());
				Assert.Null(host.Press(Ui + "MailBoxDialog(Clone)/ScrollView/scrollViewWrap/Row0/m_receiveButton"));
				string rename = Ui + "NameChangeDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(rename + "m_ConfirmButton") != null, MaxFrames), host.Screen());
				Assert.Contains("Name:   [4CDAFFFF]Aldric[-]\n  label  Level: Lv.5", host.Screen());
				Assert.Null(host.Press(rename + "m_ConfirmButton"));
				string input = rename + "CreateCharacterDialog(Clone)/m_inputLabel";
				string confirm = rename + "CreateCharacterDialog(Clone)/m_confirmButton";
				Assert.True(host.StepUntil(() => host.Find(input) != null, MaxFrames), host.Screen());

				// A taken name is refused with the server's message; the scroll stays.
				Assert.Null(host.Type(input, "Lionheart"));
				Assert.True(host.StepUntil(() => host.Press(confirm) == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("That name is taken."), MaxFrames), host.Screen());
				Assert.Contains(Herald(host).Mail, mail => mail.MailType == 8);

				// A free one renames the character; the scroll is used up and the game starts again.
				host.Step(60);
				Assert.Null(host.Type(input, "Sigurd"));
				Assert.True(host.StepUntil(() => host.Press(confirm) == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Change character name success"), MaxFrames), host.Screen());
				Assert.Equal("Sigurd", Herald(host).Characters[0].Name);
				Assert.DoesNotContain(Herald(host).Mail, mail => mail.MailType == 8);
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => UnityEngine.Application.loadedLevelName == "SceneBooting", MaxFrames), host.Screen());

				// Back in the village, the knightage ticket renames the account under the account name's check (UserNameChange).
				LogInToTheVillage(host, "herald", false);
				OpenTheSecondMailTab(host);
				Assert.Contains("m_mailInfoLabel: [D1D3D2]A ticket to rename your knightage.", host.Screen());
				Assert.Null(host.Press(Ui + "MailBoxDialog(Clone)/ScrollView/scrollViewWrap/Row0/m_receiveButton"));
				string ticket = Ui + "UserNameChangeDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(ticket + "m_confirmButton") != null, MaxFrames), host.Screen());
				Assert.Null(host.Type(ticket + "m_nameInput", "Lionheart"));
				Assert.Null(host.Press(ticket + "m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("That name is taken."), MaxFrames), host.Screen());
				Assert.Equal("Aldric", Herald(host).Name);
				host.Step(60);
				Assert.Null(host.Type(ticket + "m_nameInput", "Oakshield"));
				Assert.Null(host.Press(ticket + "m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Change character name success"), MaxFrames), host.Screen());
				Assert.Equal("Oakshield", Herald(host).Name);
				Assert.DoesNotContain(Herald(host).Mail, mail => mail.MailType == 20);
			}
		}

		/// <summary>Opens the mailbox on its second tab (the name tickets').</summary>
		static void OpenTheSecondMailTab(GameHost host)
		{
			string mailBox = Ui + "MailBoxDialog(Clone)/";
			Assert.Null(host.Press(Hud + "m_mailBoxButton"));
			Assert.True(host.StepUntil(() => host.Find(mailBox + "tabContainer/m_grid/TabButton(Clone)#1") != null, MaxFrames), host.Screen());
			Assert.Null(host.Press(mailBox + "tabContainer/m_grid/TabButton(Clone)#1"));
			host.Step(10);
		}

		[Fact]
		public void TheSystemMenuOpensTheSettingsWhichSaveAnOptionShowTheTermsAndLogOut()
		{
			using (GameHost host = InTheVillage())
			{
				List<string> unanswered = Unanswered(host);
				Assert.Null(host.Press(Hud + "m_menuRenderer/m_button"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "SystemDialog(Clone)/_Button1") != null, MaxFrames), host.Screen());
				Assert.Contains("_titleLabel: System", host.Screen());
				Assert.Null(host.Press(Ui + "SystemDialog(Clone)/_Button1"));

				// The settings show the account; the music's off choice is saved.
				string settings = Ui + "SystemSettingDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(settings + "m_offToggles0") != null, MaxFrames), host.Screen());
				host.Step(5);
				Assert.Contains("m_userIDDataLabel: 1001", host.Screen());
				Assert.Null(host.Press(settings + "m_offToggles0"));
				Assert.Equal(0f, Options.BgmVolume);

				// The push alarm's choice is sent and kept for the account.
				Assert.Null(host.Press(settings + "m_onToggles2"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: System setting agree"), MaxFrames), host.Screen());
				Assert.Equal((ServerLibrary.Packets.AlarmInfo)Options.PushAlarm, host.Servers.Data.FindByLoginName("knight").PushAlarm);
				Assert.NotEqual(ServerLibrary.Packets.AlarmInfo.Alway_Deny, host.Servers.Data.FindByLoginName("knight").PushAlarm);
				host.Step(2);
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)") == null, MaxFrames), host.Screen());

				// The terms are the web server's page under the pop-up.
				Assert.Null(host.Press(settings + "m_termsButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_titleLabel: Agreement info"), MaxFrames), host.Screen());
				Assert.Null(host.Press(NoticePopUp + "m_closeButton"));

				// The gems bought (none: nothing is paid here), and the customer centre's page under the pop-up.
				Assert.Null(host.Press(settings + "m_purchasedGemButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Purchased gem amount: 0"), MaxFrames), host.Screen());
				host.Step(2);
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)") == null, MaxFrames), host.Screen());
				Assert.Null(host.Press(settings + "m_customerCenterButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_titleLabel: Customer center"), MaxFrames), host.Screen());
				Assert.Null(host.Press(NoticePopUp + "m_closeButton"));

				// Logging out asks first: cancel keeps the game, confirm goes back to the login.
				Assert.Null(host.Press(settings + "m_logOutButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: System setting logout notice"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/CancelButton"));
				host.Step(30);
				Assert.Equal("SceneVillage_R", UnityEngine.Application.loadedLevelName);
				Assert.Null(host.Press(settings + "m_logOutButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)/ConfirmButton") != null, MaxFrames), host.Screen());
				StringWriter log = new StringWriter();
				TextWriter output = Console.Out, error = Console.Error;
				Console.SetOut(log);
				Console.SetError(log);
				try
				{
					Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
					Assert.True(host.StepUntil(() => host.Find(LoginButton) != null, MaxFrames), host.Screen());

					// The session ended there: no reconnect; the next login enters the village with its link, and its chat goes out.
					LogInToTheVillage(host, "knight", false);
					Assert.Null(host.Press(Hud + "m_hideSpriteRight/VillageTypeTopGoodsBar(Clone)/m_chatButton"));
					Assert.True(host.StepUntil(() => Engine.Instance.UIContainer.GetChatDialog.WindowActivate, MaxFrames), host.Screen());
					Assert.Null(host.Type(Ui + "m_chatObjContainer/ChatDialog(Clone)/m_chatInputField", "Back again"));
					Assert.True(host.StepUntil(() => host.Servers.Village.Chat[0].Msg == "Back again", MaxFrames), host.Screen());
				}
				finally
				{
					Console.SetOut(output);
					Console.SetError(error);
				}
				Assert.DoesNotContain("Reconnect", log.ToString());
				Assert.DoesNotContain("Exception", log.ToString());
				Assert.Contains("receive packet : VillageChatHistoryConfirmPacket", log.ToString());
				Assert.Empty(unanswered);
			}
		}

		[Fact]
		public void TheBackKeyAsksAndQuitsTheProgram()
		{
			using (GameHost host = InTheVillage())
			{
				// Each press of the back key closes one layer; with none left it asks to end the game.
				string confirm = Ui + "NormalDialog(Clone)/ConfirmButton";
				Assert.True(host.StepUntil(() =>
				{
					StandInHost.PressKey(KeyCode.Escape);
					host.Step(10);
					return host.Find(confirm) != null;
				}, MaxFrames), host.Screen());
				Assert.Contains("InfoLabel: Ask end game", host.Screen());
				Assert.Null(host.Press(confirm));
				Assert.True(StandInHost.QuitRequested);
			}
		}

		[Fact]
		public void TheLobiAndCafeButtonsCallTheirPlugInsAndTheVillageGoesOn()
		{
			using (GameHost host = InTheVillage())
			{
				StringWriter log = new StringWriter();
				TextWriter output = Console.Out;
				Console.SetOut(log);
				try
				{
					Assert.Null(host.Press(Menu + "commonButtonsGrid/menuRenderer9/m_button"));
					Assert.Null(host.Press(Hud + "m_cafeButton"));
					// The menu's cafe button asks first, then opens the cafe's address.
					Assert.Null(host.Press(Menu + "cafeButton"));
					Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)/ConfirmButton") != null, MaxFrames), host.Screen());
					host.Step(30);
					Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
					Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)") == null, MaxFrames), host.Screen());
				}
				finally
				{
					Console.SetOut(output);
				}
				Assert.Contains("LobiCommunityBridge: no official community here", log.ToString());
				Assert.Contains("Application.OpenURL: http://community.example/official-cafe", log.ToString());
				Assert.Contains("m_goldLabel: 12,500", host.Screen());
			}
		}

		[Fact]
		public void ANewCharactersTutorialGuidesItInTheVillageAndIsRecordedCleared()
		{
			using (GameHost host = InTheVillage("novice"))
			{
				// The data file's novice has a character that has cleared no guide yet.
				string tutorial = Ui + "TutorialDialog(Clone)";
				Assert.True(host.StepUntil(() => host.Find(tutorial) != null, MaxFrames), host.Screen());
				Assert.Contains("m_titleLabel: Welcome", host.Screen());
				Assert.Null(host.Press(tutorial));
				host.Step(5);
				Assert.Contains("m_titleLabel: Mailbox", host.Screen());

				// The guide's last step tells the server it is cleared; a tap ends the tutorial.
				Assert.True(host.StepUntil(() => host.Servers.Data.FindByLoginName("novice").Characters[0].TutorialSequence == 1, MaxFrames), host.Screen());
				Assert.Null(host.Press(tutorial));
				Assert.True(host.StepUntil(() => host.Find(tutorial) == null, MaxFrames), host.Screen());
				Assert.Equal(-3, Engine.Instance.TutorialGuideManager.TutorialIndex);
			}
		}
	}
}
