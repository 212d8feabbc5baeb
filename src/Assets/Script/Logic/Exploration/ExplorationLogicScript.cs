using System;
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Logic.Exploration
{
	/// <summary>
	/// The exploration map: a party roams a large map with its own zones. It plays like the
	/// other party battles, with a notice queue for the rewards found and a mini map: the server
	/// names the party, starts the exploration once every member is ready, and ends it when the
	/// host reports the map's monsters all fallen; the rewards then show on the result screen.
	/// </summary>
	public class ExplorationLogicScript : AbstractCoopLogicScript
	{
		public Transform[] m_spawnPositions = new Transform[0];
		public ExplorationNoticeUI m_uiNotice;
		public ExplorationMiniMapUI m_miniMapUI;

		private Handle m_userControlLockHandle;
		private MultiBattleExplorationModeEndPacket m_endPacket;

		protected override CombatType GetCombatType()
		{
			return CombatType.Exploration;
		}

		protected override void InitInherit()
		{
			base.InitInherit();
			InitSpawnManager();
			WaitingState();
			Assets.Script.Engine.Engine.Instance.HasToSync = SyncTo.GameServer;
			InitWaitingUI(m_watingBgMaterial);
		}

		protected override bool ProcessPacketInherit(IPacket packet)
		{
			if (base.ProcessPacketInherit(packet))
				return true;
			switch (packet.ID)
			{
				case PacketID.MultiBattleExplorationMemberInfo:
					PrepareToStartGame((MultiBattleExplorationMemberInfoPacket)packet);
					return true;
				case PacketID.MultiBattleExplorationModeStart:
					OnGameStart();
					return true;
				case PacketID.MultiBattleExplorationModeEnd:
					OnModeEnd((MultiBattleExplorationModeEndPacket)packet);
					return true;
			}
			return false;
		}

		/// <summary>The party named: the waiting room gives way to the map, the members stand at their places, and the client tells it is ready.</summary>
		private void PrepareToStartGame(MultiBattleExplorationMemberInfoPacket packet)
		{
			var engine = Assets.Script.Engine.Engine.Instance;
			engine.IsHost = packet.IsHost;
			int spawnIndex = Math.Max(0, Array.FindIndex(packet.Members, member => member.NetID == packet.MyNetID));
			SyncUIData(packet.TicketCount, (int)packet.TicketRemainTime, packet.Gem, packet.Gold, packet.Members, TicketType.PVE);
			InitBaseUI();
			m_waitingUI.Dispose();
			m_waitingUI = null;
			engine.TimeOptionManager.ReplaceAll(packet.TimeOptionInfos);
			CreatePlayer(packet.Members, spawnIndex);
			CreateMySideFriends(packet.Members, spawnIndex);
			engine.InitDynamicCreatureNetID(spawnIndex);
			SpawnAllPlayers();
			RefreshUnderMyControl();
			m_userControlLockHandle = engine.UserControlHalt.LockHalt();
			SendReadyToStartRequestPacket();
		}

		private void OnGameStart()
		{
			SetLevelStartTime();
			StartedState();
			CallMultiBattleStartEvents();
			if (m_userControlLockHandle != null)
			{
				Assets.Script.Engine.Engine.Instance.UserControlHalt.UnlockHalt(m_userControlLockHandle);
				m_userControlLockHandle = null;
			}
			ReleaseAIMembers();
			m_monsterSpawnManagers.Begin();
		}

		protected override void GetInitialSpawnInfo(int spawnIndex, out Vector3 position, out float rotationY)
		{
			Transform spawn = m_spawnPositions.Length > 0 ? m_spawnPositions[spawnIndex % m_spawnPositions.Length] : null;
			position = spawn != null ? spawn.position : Vector3.zero;
			rotationY = spawn != null ? spawn.rotation.eulerAngles.y : 0f;
		}

		/// <summary>The host reports once the map's monsters have all fallen; the server then ends the exploration.</summary>
		protected override void ProcessFinishLevel()
		{
			var engine = Assets.Script.Engine.Engine.Instance;
			if (State != ProgressState.Started || !engine.IsHost || !m_monsterSpawnManagers.IsOver)
				return;
			engine.Network.Send(new CoopLevelClearPacket(), true);
			engine.HasToSync = SyncTo.None;
			FinishState();
		}

		/// <summary>The server's end: the player's level, money and the items found are taken, then the party's win or loss shows.</summary>
		private void OnModeEnd(MultiBattleExplorationModeEndPacket packet)
		{
			var engine = Assets.Script.Engine.Engine.Instance;
			m_endPacket = packet;
			SetLevelEndTime();
			engine.PlayerOldExp = engine.PlayerInfo.Exp;
			engine.PlayerOldLevel = engine.PlayerInfo.Level;
			engine.InventoryManager.CurrentSP = packet.SkillPoint;
			engine.Player.Stat.DecideLevelAndExp(packet.Level, packet.Exp);
			engine.SetCreatureLevelExp(packet.Level, packet.Exp);
			engine.InventoryManager.CurrentGold = packet.TotalGold;
			engine.InventoryManager.CurrentGem = packet.TotalGem;
			engine.InventoryManager.CurrentHonor = packet.TotalHonorPoint;
			if (packet.InventoryItems.Length > 0)
				engine.InventoryManager.AddOrAppendItem(packet.InventoryItems, true, true);
			if (packet.StackInventoryItems.Length > 0)
				engine.InventoryManager.RefreshStackItem(packet.StackInventoryItems);
			FinishState();
			FinishCoop(packet.Result);
		}

		protected override void SetSceneData(BattleResultType brt)
		{
			var uiContainer = Assets.Script.Engine.Engine.Instance.UIContainer;
			uiContainer.SceneChange(UIContainer.SceneType.ScenePVPResult);
			var result = uiContainer.GetComponentInChildren<PVPResultScene>();
			result.OnExit = OnExit;
			bool win = brt == BattleResultType.Win;
			result.SetData(win, UIStringDatas.GetStringData(win ? UIStringDatas.StringData.ResultWin : UIStringDatas.StringData.ResultLose),
				UIUnitConverter.SecondsToTime(GetLevelElapsedTime()), m_endPacket.Level, m_endPacket.Exp - Assets.Script.Engine.Engine.Instance.PlayerOldExp,
				m_endPacket.TotalGold, m_endPacket.RewardGachaResults, null, m_endPacket.InventoryItems);
		}
	}
}
