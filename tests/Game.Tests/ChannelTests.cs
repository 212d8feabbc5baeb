using Assets.Script.Engine;
using Host;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>Area downloads, keep-alive and reconnect, and village channels, as a player meets them through the host.</summary>
	public class ChannelTests
	{
		const string Menu = VillageHud + "/m_hideSpriteRight/CommonMenuBar(Clone)/";
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Areas = Ui + "DivisionDownloadDialog(Clone)/";
		const string NoticeDialog = Ui + "NormalDialog(Clone)";
		const string ChannelDialog = Menu + "ChannelMoveDialog(Clone)";

		static void MoveTo(GameHost host, string channel)
		{
			Assert.True(host.StepUntil(() => host.Find(ChannelDialog) == null, MaxFrames), host.Screen());
			Assert.Null(host.Press(Menu + "channelButton"));
			Assert.True(host.StepUntil(() => host.Find(ChannelDialog + "/m_inputLabel") != null, MaxFrames), host.Screen());
			host.Step(2);
			Assert.Equal("the button is disabled", host.Press(ChannelDialog + "/m_confirmButton"));
			Assert.Null(host.Type(ChannelDialog + "/m_inputLabel", channel));
			host.Step(2);
			Assert.Null(host.Press(ChannelDialog + "/m_confirmButton"));
		}

		[Fact]
		public void TheChannelDialogMovesToAChannelOfTheDataFileOnANewVillageConnection()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Menu + "slideGripToggle"));
				Assert.Contains("channelButtonLabel: 1", host.Screen());
				object firstVillage = Engine.Instance.VillageNetwork;

				// Channel 9 is not in the data file: the game server refuses the move.
				MoveTo(host, "9");
				Assert.True(host.StepUntil(() => host.Find("UI Root_Start/NormalDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("InfoLabel: That channel is not open.", host.Screen());
				Assert.Null(host.Press("UI Root_Start/NormalDialog(Clone)/ConfirmButton"));
				Assert.Same(firstVillage, Engine.Instance.VillageNetwork);

				// VillageMove to channel 3, then the village server lets the player in on a new connection.
				MoveTo(host, "3");
				Assert.True(host.StepUntil(() => Engine.Instance.VillageID == 3 && Engine.Instance.VillageNetworkIsAlive, MaxFrames), host.Screen());
				host.Step(5);
				Assert.NotSame(firstVillage, Engine.Instance.VillageNetwork);
				string screen = host.Screen();
				Assert.Contains("channelButtonLabel: 3", screen);
				Assert.Contains("m_dataLabel: 3 In comming channel", screen);
			}
		}

		[Fact]
		public void AfterTheGameServerDropsTheConnectionTheClientReconnectsAndIsBackInItsChannel()
		{
			using (GameHost host = InTheVillage())
			{
				MoveTo(host, "2");
				Assert.True(host.StepUntil(() => Engine.Instance.VillageID == 2 && Engine.Instance.VillageNetworkIsAlive, MaxFrames), host.Screen());
				object game = Engine.Instance.Network;

				// The game server goes down and drops the client: the reconnect tries on, then asks whether to restart.
				host.Servers.Game.Listen(false);
				host.Servers.Game.Drop();
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Query restart while reconnecting"), MaxFrames), host.Screen());

				// Up again: ReconnectAuthorize on a new connection, the question goes, and the village is asked again: the same channel.
				host.Servers.Game.Listen(true);
				Assert.True(host.StepUntil(() => Engine.Instance.NetworkIsAlive && Engine.Instance.VillageNetworkIsAlive && host.Find(NoticeDialog) == null, MaxFrames), host.Screen());
				Assert.NotSame(game, Engine.Instance.Network);
				Assert.Equal(2, Engine.Instance.VillageID);
				Assert.Equal("SceneVillage_R", UnityEngine.Application.loadedLevelName);
			}
		}

		/// <summary>Waits for the notice with that text and confirms it.</summary>
		static void Confirm(GameHost host, string text)
		{
			Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: " + text), MaxFrames), host.Screen());
			host.Step(2);
			Assert.Null(host.Press(NoticeDialog + "/ConfirmButton"));
			Assert.True(host.StepUntil(() => !host.Screen().Contains("InfoLabel: " + text), MaxFrames), host.Screen());
		}

		[Fact]
		public void AnAreaIsDownloadedFromThePatchServerWithItsProgressThenDeletedAndFoundGone()
		{
			using (GameHost host = InTheVillage())
			{
				// The download manager, from the world map's choice of maps.
				Assert.Null(host.Press(VillageHud + "/m_combatButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "WorldMapDialog(Clone)/m_worldMapButton") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "WorldMapDialog(Clone)/m_worldMapButton"));
				// Its panel set up and its background drawn from the bundles.
				string choice = Ui + "WorldMapChoiceDialog(Clone)";
				Assert.True(host.StepUntil(() => host.Find(choice)?.GetComponent<WorldMapChoiceDialog>().m_backGroundTexture.GetTexture().mainTexture != null, MaxFrames), host.Screen());
				Assert.Contains("m_downloadManagerLabel: Download manager text", host.Screen());
				Assert.Null(host.Press(choice + "/m_downloadManagerLabel"));
				Assert.True(host.StepUntil(() => host.Find(Areas + "m_downloadButtons1") != null, MaxFrames), host.Screen());
				Assert.DoesNotContain("m_installedMarks1", host.Screen());

				// The base game (area 0) is installed: nothing to download.
				Assert.Null(host.Press(Areas + "m_downloadButtons0"));
				Confirm(host, "No need download");

				// Area 1: its two bundles of the patch server's file list, downloaded with their progress, then unpacked.
				Assert.Null(host.Press(Areas + "m_downloadButtons1"));
				Confirm(host, "Area download text 1: 58 B");
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_progressLabel: Area download text 3: 100 58 B 58 B"), MaxFrames), host.Screen());
				Confirm(host, "Area download text 4");
				Assert.Contains("m_installedMarks1: Installed", host.Screen());
				string bundle = AssetBundleUtil.AssetBundleFullPath("characters/mon101.ab");
				Assert.True(System.IO.File.Exists(bundle));

				// Deleted: the files go, and a second download finds them gone.
				Assert.Null(host.Press(Areas + "m_deleteButtons1"));
				Confirm(host, "Area delete text 1: 22 B");
				Confirm(host, "Area delete text 2");
				Assert.DoesNotContain("m_installedMarks1", host.Screen());
				Assert.False(System.IO.File.Exists(bundle));
				Assert.Null(host.Press(Areas + "m_downloadButtons1"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Area download text 1: 58 B"), MaxFrames), host.Screen());
			}
		}
	}
}
