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
		const string NoticeDialog = "UI Root_Start/UIContainerStartScene/NormalDialog(Clone)";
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
				Assert.Contains("InfoLabel: Error 1", host.Screen());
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
	}
}
