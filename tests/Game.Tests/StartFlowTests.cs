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
	/// One flow a process: the program keeps static state (the engine, the bundle manager) that a
	/// second boot would find.
	/// </summary>
	public class StartFlowTests
	{
		const int MaxFrames = 900;
		const string PatchConfirm = "UI Root/BootingSceneUI/NormalDialog(Clone)/ConfirmButton";
		const string LoginInput = "UI Root/BootingSceneUI/m_pcVersionLoginID";
		const string LoginButton = "UI Root/BootingSceneUI/m_pcVersionLoginButton";
		const string TouchScreen = "UI Root_Start/UIContainerStartScene/SceneStart/m_touchObject";
		const string TownButton = "UI Root_Start/UIContainerStartScene/CampFireHUDScene/m_commonMenuBar/commonButtonsGrid/menuRenderer4/m_button";
		const string VillageHud = "UI Root_Start/UIContainerStartScene/VillageHUDScene";

		/// <summary>The servers' ports are fixed (the Config file's): another run on this machine may hold them a while.</summary>
		static GameHost StartWhenThePortsAreFree()
		{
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

		[Fact]
		public void BootsPatchesLogsInWithATypedNameAndReachesTheVillage()
		{
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			using (GameHost host = StartWhenThePortsAreFree())
			{
				// The version check passes; a first start has the bundles to download.
				Assert.True(host.StepUntil(() => host.Find(PatchConfirm) != null, MaxFrames), host.Screen());
				Assert.Contains("must be downloaded", host.Screen());
				Assert.Null(host.Press(PatchConfirm));

				// The PC login: the button waits for a name.
				Assert.True(host.StepUntil(() => host.Find(LoginButton) != null, MaxFrames), host.Screen());
				Assert.Equal("the button is disabled", host.Press(LoginButton));
				Assert.Null(host.Type(LoginInput, "knight"));
				Assert.Null(host.Press(LoginButton));

				// The start scene logs in on the login and game servers at a touch, selects the
				// account's character and opens its camp.
				Assert.True(host.StepUntil(() => host.Find(TouchScreen) != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(TouchScreen));
				Assert.True(host.StepUntil(() => host.Find(TownButton) != null, MaxFrames), host.Screen());
				Assert.Equal("Lionheart", Engine.Instance.KnightAgeName);
				Assert.Equal(0, Engine.Instance.PCClassID);
				Assert.Equal(12, Engine.Instance.PlayerInfo.Level.RawValue);

				// The camp's town button leads to the village, signed in on the village server.
				Assert.Null(host.Press(TownButton));
				Assert.True(host.StepUntil(() => Application.loadedLevelName == "SceneVillage_R" && host.Find(VillageHud) != null && Engine.Instance.VillageNetworkIsAlive, MaxFrames), host.Screen());
				host.Step(30);
				string screen = host.Screen();
				Assert.Contains("VillageHUDScene", screen);
				Assert.Contains("m_goldLabel: 12,500", screen);
				Assert.Contains("m_mailBoxCount: 1", screen);
				Assert.NotEqual(NetID.Invalid, Engine.Instance.VillageNetID);
			}
		}
	}
}
