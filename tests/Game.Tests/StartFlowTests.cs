using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Script.Engine;
using Host;
using ServerLibrary.Packets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start of the program as a player goes through it on this machine: the host's scenes
	/// and the stand-in servers (at the Config file's ports), from "SceneBooting" to the village.
	/// </summary>
	public class StartFlowTests
	{
		internal const int MaxFrames = 900;
		internal const string PatchConfirm = "UI Root/BootingSceneUI/NormalDialog(Clone)/ConfirmButton";
		internal const string LoginInput = "UI Root/BootingSceneUI/m_pcVersionLoginID";
		internal const string LoginButton = "UI Root/BootingSceneUI/m_pcVersionLoginButton";
		internal const string NoticeBoardClose = "UI Root_Start/UIContainerStartScene/EventPopUp(Clone)/m_closeButton";
		internal const string TouchScreen = "UI Root_Start/UIContainerStartScene/SceneStart/m_touchObject";
		internal const string TownButton = "UI Root_Start/UIContainerStartScene/CampFireHUDScene/m_commonMenuBar/commonButtonsGrid/menuRenderer4/m_button";
		internal const string VillageHud = "UI Root_Start/UIContainerStartScene/VillageHUDScene";
		internal const string KnightageDialog = "UI Root_Start/UIContainerStartScene/SceneStart/KnightageCreateDialog(Clone)/";
		internal const string CharacterSelect = "UI Root_Start/UIContainerStartScene/CharacterCreateScene/";
		internal const string NameDialog = CharacterSelect + "CreateCharacterDialog(Clone)/";

		/// <summary>The servers' ports are fixed (the Config file's): another run on this machine may hold them a while.</summary>
		internal static GameHost StartWhenThePortsAreFree()
		{
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			for (int tries = 1; ; tries++)
			{
				try
				{
					return GameHost.Start(true);
				}
				catch (Exception e) when ((e is SocketException || e is HttpListenerException) && tries < 60)
				{
					Thread.Sleep(1000);
				}
			}
		}

		/// <summary>From the boot to the start screen's touch: the patch (on a first start), then the PC login with the typed name.</summary>
		internal static void BootAndLogIn(GameHost host, string name, bool firstStart = true)
		{
			// The version check passes; a first start has the bundles to download.
			if (firstStart)
			{
				Assert.True(host.StepUntil(() => host.Find(PatchConfirm) != null, MaxFrames), host.Screen());
				Assert.Contains("must be downloaded", host.Screen());
				Assert.Null(host.Press(PatchConfirm));
			}

			// The PC login: the button waits for a name.
			Assert.True(host.StepUntil(() => host.Find(LoginButton)?.GetComponentInParent<BootingSceneUI>().CurrentState == BootingSceneUI.State.LoginPc, MaxFrames), host.Screen());
			Assert.Equal("the button is disabled", host.Press(LoginButton));
			Assert.Null(host.Type(LoginInput, name));
			Assert.Null(host.Press(LoginButton));
			// The start screen shows the web server's notice board first; its close button leads on.
			Assert.True(host.StepUntil(() => host.Find(NoticeBoardClose) != null, MaxFrames), host.Screen());
			Assert.Null(host.Press(NoticeBoardClose));
			Assert.True(host.StepUntil(() => host.Find(TouchScreen) != null, MaxFrames), host.Screen());
			Assert.Null(host.Press(TouchScreen));
		}

		/// <summary>Boots, logs in as the data file's knight (or another of its accounts) and walks from the camp into the village.</summary>
		internal static GameHost InTheVillage(string login = "knight")
		{
			GameHost host = StartWhenThePortsAreFree();
			try
			{
				LogInToTheVillage(host, login, true);
				return host;
			}
			catch
			{
				host.Dispose();
				throw;
			}
		}

		/// <summary>Logs in (after the patch on a first start) and walks from the camp into the village.</summary>
		internal static void LogInToTheVillage(GameHost host, string login, bool firstStart)
		{
			BootAndLogIn(host, login, firstStart);
			Assert.True(host.StepUntil(() => host.Find(TownButton) != null && Engine.Instance.VillageNetworkIsAlive, MaxFrames), host.Screen());
			Assert.Null(host.Press(TownButton));
			Assert.True(host.StepUntil(() => host.Find(VillageHud) != null && Engine.Instance.VillageNetworkIsAlive, MaxFrames), host.Screen());
			host.Step(10);
		}

		[Fact]
		public void BootsPatchesLogsInWithATypedNameAndReachesTheVillage()
		{
			// The start scene logs in on the login and game servers at a touch, selects the
			// account's character and opens its camp, whose town button leads to the village,
			// signed in on the village server.
			using (GameHost host = InTheVillage())
			{
				Assert.Equal("Lionheart", Engine.Instance.KnightAgeName);
				Assert.Equal(0, Engine.Instance.PCClassID);
				Assert.Equal(12, Engine.Instance.PlayerInfo.Level.RawValue);
				Assert.Equal("SceneVillage_R", Application.loadedLevelName);
				host.Step(20);
				string screen = host.Screen();
				Assert.Contains("VillageHUDScene", screen);
				Assert.Contains("m_goldLabel: 12,500", screen);
				Assert.Contains("m_mailBoxCount: 1", screen);
				Assert.NotEqual(NetID.Invalid, Engine.Instance.VillageNetID);
			}
		}

		[Fact]
		public void ANewAccountNamesItsKnightageCreatesACharacterAndPlaysIt()
		{
			using (GameHost host = StartWhenThePortsAreFree())
			{
				// Another name is a new account: it is named, then character select opens.
				BootAndLogIn(host, "squire");
				Assert.True(host.StepUntil(() => host.Find(KnightageDialog + "m_inputLabel") != null, MaxFrames), host.Screen());
				Assert.Null(host.Type(KnightageDialog + "m_inputLabel", "Ironhold"));
				Assert.True(host.StepUntil(() => host.Press(KnightageDialog + "m_confirmButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Find(CharacterSelect + "_startButton")?.GetComponent<UIButton>().isEnabled == true, MaxFrames), host.Screen());
				// The account is made: its name's dialog is gone.
				Assert.Null(host.Find(KnightageDialog));

				// The wizard's slot is empty: start asks the new character's name (a taken one is
				// refused) and creates it, then it is played in its camp.
				Assert.Null(host.Press(CharacterSelect + "m_characterSlots1"));
				Assert.Null(host.Press(CharacterSelect + "_startButton"));
				Assert.True(host.StepUntil(() => host.Find(NameDialog + "m_inputLabel") != null, MaxFrames), host.Screen());
				Assert.Null(host.Type(NameDialog + "m_inputLabel", "Lionheart"));
				Assert.True(host.StepUntil(() => host.Press(NameDialog + "m_confirmButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("That name is taken."), MaxFrames), host.Screen());
				host.Step(60);
				Assert.Null(host.Type(NameDialog + "m_inputLabel", "Merlin"));
				Assert.True(host.StepUntil(() => host.Press(NameDialog + "m_confirmButton") == null, MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Find(TownButton) != null, MaxFrames), host.Screen());
				Assert.Equal("Ironhold", Engine.Instance.KnightAgeName);
				Assert.Equal(1, Engine.Instance.PCClassID);
				Assert.Equal(1, Engine.Instance.PlayerInfo.Level.RawValue);
				Assert.Equal("Merlin", Engine.Instance.PlayerInfo.CreatureName);
				Assert.Equal("Merlin", host.Servers.Data.FindByLoginName("squire").Characters.Find(c => c.ClassID == 1).Name);
			}
		}
	}
}
