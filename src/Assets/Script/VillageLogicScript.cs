using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;

namespace Assets.Script
{
	/// <summary>
	/// The village scene: the player walks among the other players of the same village server.
	/// The player is made from the player's creature info at the respawn point; once the village
	/// server lets it in, the player takes the village NetID, and the players that the server
	/// announces (enter, leave, equipment, level, title, guild, rank and kingdom stone changes)
	/// appear, change and go. Creature packets (moves, stands...) go to the creatures through
	/// the target packet processor. Nobody fights here.
	/// </summary>
	public class VillageLogicScript : PeaceLogicScript
	{
		private readonly TargetPacketProcessor m_targetPacketProcessor = new TargetPacketProcessor();
		private readonly Dictionary<NetID, CreatureScript> m_otherPlayers = new Dictionary<NetID, CreatureScript>();

		public override VillageUserState CurrentVillageUserState
		{
			get { return VillageUserState.VILLAGE_NORMAL; }
		}

		protected override SceneLogicType GetSceneLogicType()
		{
			return SceneLogicType.Village;
		}

		protected override HUDScene InitUI()
		{
			if (Engine.Engine.Instance.UIContainer == null)
				return null;
			VillageHUDScene hud = Engine.Engine.Instance.UIContainer.GetComponentInChildren<VillageHUDScene>();
			if (hud != null)
			{
				hud.OnCampFireEnter = () => Engine.Engine.Instance.LoadPeaceLevel("Campfire_Map_R", true);
				hud.OnCreateTimeLimitDialog = () =>
				{
					hud.RequestMissionUpdateAndInvalidate();
					Engine.Engine.Instance.UIContainer.CreateTimeLimitMissionDialog();
				};
				hud.OnCreateMissionDialog = tab => hud.GetMissionData(1, tab);
				hud.OnChangeVillage = village => Engine.Engine.Instance.VillageServerConnector.ChangeVillage(village);
				// The shared storage opens once its contents are known.
				hud.OnStorageDialog = onClose =>
				{
					System.Action open = () => Engine.Engine.Instance.UIContainer.CreateStorageDialog(hud.UIVisibleMode, hud.OnCreateShopDialog, onClose);
					if (Engine.Engine.Instance.StorageManager.StorageFilled)
						open();
					else
						Engine.Engine.Instance.StorageManager.ReqStorageInfo(open);
				};
				hud.OnCreateFriendListDialog = tab => Engine.Engine.Instance.UIContainer.CreateFriendsListDialog(tab, dialog => new FriendsListActions(hud, dialog));
				// The dialog that another scene reserved (a result's world map...) opens once the HUD is up.
				hud.dialogOpener.enabled = true;
				hud.InitializeDialogs();
			}
			return hud;
		}

		protected override void InitInherit()
		{
			Engine.Engine.Instance.HasToSync = SyncTo.VillageServer;
			InitPlayerAtRespawn();
			if (Engine.Engine.Instance.Camera != null)
				Engine.Engine.Instance.Camera.SetTarget(Engine.Engine.Instance.Player, true);
		}

		#region Village server

		/// <summary>
		/// The village server let the player in: the player takes its village NetID, the players
		/// shown so far go (the server announces the ones there now) and the user list is asked.
		/// </summary>
		public override void OnEnterVillageConfirm(AuthorizeVillageConfirmPacket confirm, int villageId, bool showNotice)
		{
			if (!confirm.Success)
				return;

			Engine.Engine.Instance.VillageID = villageId;
			RemoveOtherPlayers();

			CreatureScript player = Engine.Engine.Instance.Player;
			if (!Util.IsNull(player) && player.NetID != confirm.NetID)
			{
				Engine.Engine.Instance.CreatureRepository.Remove(player.NetID);
				player.m_netID = confirm.NetID.RawValue;
				Engine.Engine.Instance.CreatureRepository.Add(player);
			}

			// The HUD shows the channel on its menu and, asked to, a notice of it.
			VillageHUDScene hud = Engine.Engine.Instance.UIContainer != null ? Engine.Engine.Instance.UIContainer.GetComponentInChildren<VillageHUDScene>() : null;
			if (hud != null)
				hud.SetVillageState(villageId, showNotice);

			Engine.Engine.Instance.VillageNetwork.Send(new VillageGetUserListRequestPacket(), true);
		}

		protected override void ProcessVillagePacketInherit(IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.VillageUserEnter:
					OnUserEnter((VillageUserEnterPacket)packet);
					break;
				case PacketID.VillageUserLeave:
					RemoveOtherPlayer(((VillageUserLeavePacket)packet).NetID);
					break;
				case PacketID.VillageUserItemChanged:
					OnUserItemChanged((VillageUserItemChangedPacket)packet);
					break;
				case PacketID.VillageUserLevelChanged:
					OnUserLevelChanged((VillageUserLevelChangedPacket)packet);
					break;
				case PacketID.VillageUserTitleChanged:
					OnUserTitleChanged((VillageUserTitleChangedPacket)packet);
					break;
				case PacketID.VillageUserGuildNameChanged:
					OnUserGuildNameChanged((VillageUserGuildNameChangedPacket)packet);
					break;
				case PacketID.VillageUserRoyalRankChanged:
					OnUserRoyalRankChanged((VillageUserRoyalRankChangedPacket)packet);
					break;
				case PacketID.VillageUserKingdomStoneChanged:
					OnUserKingdomStoneChanged((VillageUserKingdomStoneChangedPacket)packet);
					break;
				case PacketID.VillageChangeOtherUserState:
					OnOtherUserStateChanged((VillageChangeOtherUserStatePacket)packet);
					break;
				default:
					m_targetPacketProcessor.ProcessPacket(packet);
					break;
			}
		}

		/// <summary>Another player entered: it is made from its creature info where the server puts it.</summary>
		private void OnUserEnter(VillageUserEnterPacket packet)
		{
			CreatureInfo info = packet.PlayerInfo;
			if (info == null || info.NetID == Engine.Engine.Instance.Player.NetID)
				return;
			RemoveOtherPlayer(info.NetID);

			CreatureScript creature = Engine.Engine.Instance.InstantiateCreature(info.ClassID, packet.Position, packet.Rotation);
			creature.InitCreature(info, false, false, true);
			creature.Stand();
			creature.Hide(IsAway(packet.State) ? CreatureHide.All : CreatureHide.None);
			m_otherPlayers.Add(info.NetID, creature);
		}

		/// <summary>Players gone to a battle or a camp are not shown in the village.</summary>
		private static bool IsAway(VillageUserState state)
		{
			return state == VillageUserState.BATTLE || state == VillageUserState.CAMP;
		}

		private CreatureScript GetOtherPlayer(NetID netID)
		{
			CreatureScript creature;
			if (!m_otherPlayers.TryGetValue(netID, out creature) || Util.IsNull(creature))
				return null;
			return creature;
		}

		private void OnUserItemChanged(VillageUserItemChangedPacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature == null)
				return;
			creature.UnEquipAllItems();
			creature.EquipItems(packet.EquipItems, LoadPolicy.AsyncAsset, false);
		}

		private void OnUserLevelChanged(VillageUserLevelChangedPacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature != null)
				creature.Stat.DecideLevelAndExp(packet.Level, creature.Stat.Exp);
		}

		private void OnUserTitleChanged(VillageUserTitleChangedPacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature == null)
				return;
			creature.EquippedTitle = packet.TitleTableID;
			creature.SetEquippedTitle(packet.TitleTableID);
		}

		private void OnUserGuildNameChanged(VillageUserGuildNameChangedPacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature == null)
				return;
			creature.SetMyGuildName(packet.GuildName, string.Empty);
			creature.SetMyGuildMark(packet.GuildEmblemMiniInfo);
		}

		private void OnUserRoyalRankChanged(VillageUserRoyalRankChangedPacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature == null)
				return;
			creature.RoyalRank = packet.RoyalRank;
			creature.SetRoyalRankIcon(packet.RoyalRank);
		}

		private void OnUserKingdomStoneChanged(VillageUserKingdomStoneChangedPacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature != null && creature.KingdomStoneOptionManager != null)
				creature.KingdomStoneOptionManager.Refresh(packet.KingdomStoneLevelInfos);
		}

		private void OnOtherUserStateChanged(VillageChangeOtherUserStatePacket packet)
		{
			CreatureScript creature = GetOtherPlayer(packet.NetID);
			if (creature != null)
				creature.Hide(IsAway(packet.State) ? CreatureHide.All : CreatureHide.None);
		}

		private void RemoveOtherPlayer(NetID netID)
		{
			CreatureScript creature;
			if (!m_otherPlayers.TryGetValue(netID, out creature))
				return;
			m_otherPlayers.Remove(netID);
			if (!Util.IsNull(creature))
				creature.DestroyNow();
		}

		private void RemoveOtherPlayers()
		{
			foreach (NetID netID in new List<NetID>(m_otherPlayers.Keys))
				RemoveOtherPlayer(netID);
		}

		protected override void OnDestoryInherit()
		{
			RemoveOtherPlayers();
			base.OnDestoryInherit();
		}

		#endregion
	}
}
