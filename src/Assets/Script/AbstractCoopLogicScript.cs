using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// What the party battles share: the waiting room (the members shown in a show window,
	/// chat, the ready button), the party members' creatures (the local player at its spawn
	/// slot, the others beside it, AI members driven by the host), their spawn, and the end of
	/// the battle with its win or lose show and result screen.
	/// </summary>
	public abstract class AbstractCoopLogicScript : MultiBattleLogicScript
	{
		public Material m_watingBgMaterial;

		protected CoopWaitingUI m_waitingUI;
		protected readonly AllPlayerAssetHolder m_allPlayerAssetHolder = new AllPlayerAssetHolder();
		/// <summary>The party's creatures by spawn index; slots of members who left are null.</summary>
		protected CreatureScript[] m_members = new CreatureScript[0];
		protected CameraTargetChanger m_cameraTargetChanger;
		protected MonsterSpawnManagers m_monsterSpawnManagers;
		private bool m_ready;

		/// <summary>Where the member of a spawn index starts.</summary>
		protected abstract void GetInitialSpawnInfo(int spawnIndex, out Vector3 position, out float rotationY);

		/// <summary>Where a fallen member comes back.</summary>
		public virtual void GetRespawnInfo(CreatureScript target, out Vector3 position, out float rotationY)
		{
			position = target.StartPosition;
			rotationY = target.RotationY;
		}

		#region Waiting room

		/// <summary>The monster spawn managers of the scene, if it has any.</summary>
		protected void InitSpawnManager()
		{
			m_monsterSpawnManagers = new MonsterSpawnManagers();
		}

		protected void InitWaitingUI(Material bgMaterial)
		{
			m_allPlayerAssetHolder.Hold();
			m_waitingUI = new CoopWaitingUI(m_showWindowCameraPrefab, bgMaterial, m_attachComponent, SendWhisper, Engine.Engine.Instance.ContentsLogicManager.Get<ChatAction>().OnSendBattleChat, OnReady, OnExitWaitRoom);
			NotifyLoadingComplete();
		}

		private void SendWhisper(string receiverName, string message)
		{
			var packet = new WhisperRequestPacket();
			packet.ReceiverName = receiverName;
			packet.Message = message;
			Engine.Engine.Instance.Network.Send(packet, true);
		}

		/// <summary>The ready (auto matching) button: the room opens to matching, and the game server starts the party's battle.</summary>
		private void OnReady()
		{
			m_ready = true;
			StartCoroutine(new PacketBoomerangForGameServer<MatchMakePublicRequestPacket, MatchMakePublicConfirmPacket>(new MatchMakePublicRequestPacket()).Go(this));
		}

		public bool IsReady
		{
			get { return m_ready; }
		}

		/// <summary>The tickets, money and party the server reports for the waiting room (the members not in it yet join it).</summary>
		protected void SyncUIData(int ticketCount, int remainSec, Gem gem, Gold gold, CreatureInfo[] members, TicketType? ticketType)
		{
			Engine.Engine.Instance.InventoryManager.CurrentGem = gem;
			Engine.Engine.Instance.InventoryManager.CurrentGold = gold;
			if (ticketType == TicketType.PVE)
			{
				var ticket = new UserTicketInfo();
				ticket.UserTicketType = UserTicketType.PVE;
				ticket.TicketCount = ticketCount;
				ticket.RemainSec = remainSec;
				Engine.Engine.Instance.TicketManager.Set(ticket.UserTicketType, ticket);
			}
			if (m_waitingUI == null || members == null)
				return;
			var others = new List<CreatureInfo>();
			foreach (CreatureInfo member in members)
			{
				if (member != null && member.NetID != Engine.Engine.Instance.PlayerInfo.NetID && !Engine.Engine.Instance.PartyManager.IsPartyMember(member.NetID))
					others.Add(member);
			}
			m_waitingUI.OnMemberJoin(others.ToArray());
		}

		protected override void OnMemberJoin(MultiBattleMemberJoinPacket packet)
		{
			if (m_waitingUI != null && packet.OtherMember != null)
				m_waitingUI.OnMemberJoin(new[] { packet.OtherMember });
		}

		/// <summary>In the waiting room the member leaves the lobby; during the battle its creature goes.</summary>
		protected override void OnMemberLeave(MultiBattleMemberLeavePacket packet)
		{
			if (State == ProgressState.Waiting)
			{
				if (m_waitingUI != null)
					m_waitingUI.OnMemberLeave(packet.NetID);
				return;
			}
			for (int i = 0; i < m_members.Length; i++)
			{
				if (Util.IsNull(m_members[i]) || m_members[i].NetID != packet.NetID)
					continue;
				m_members[i].DestroyNow();
				m_members[i] = null;
			}
		}

		protected override void MakePublicRoom(MatchMakePublicNotifyPacket packet)
		{
			if (m_waitingUI != null)
				m_waitingUI.RoomMakePublic();
		}

		#endregion

		#region Party creatures

		/// <summary>The local player, at the spawn slot of its index.</summary>
		protected void CreatePlayer(CreatureInfo[] members, int spawnIndex)
		{
			m_members = new CreatureScript[members.Length];
			Vector3 position;
			float rotationY;
			GetInitialSpawnInfo(spawnIndex, out position, out rotationY);
			InitPlayer(position, rotationY, members[spawnIndex].NetID);
			m_members[spawnIndex] = Engine.Engine.Instance.Player;
		}

		/// <summary>
		/// The other members at their spawn slots. AI members (no user) are driven by the host;
		/// real players by their own clients.
		/// </summary>
		protected void CreateMySideFriends(CreatureInfo[] members, int spawnIndex)
		{
			for (int i = 0; i < members.Length; i++)
			{
				if (i == spawnIndex || members[i] == null)
					continue;
				Vector3 position;
				float rotationY;
				GetInitialSpawnInfo(i, out position, out rotationY);
				CreatureScript creature = Engine.Engine.Instance.InstantiateCreature(members[i].ClassID, position, rotationY);
				bool aiPlayer = IsAIPlayer(members[i]);
				creature.InitCreature(members[i], aiPlayer && Engine.Engine.Instance.IsHost, false, true);
				if (aiPlayer)
				{
					creature.InitAI(SystemAIType.PvpPlayer, position, 0);
					// Held, as the player is, until the start.
					creature.PauseAI(true);
				}
				m_members[i] = creature;
			}
		}

		private static bool IsAIPlayer(CreatureInfo member)
		{
			return member.UserID == UserID.Invalid;
		}

		/// <summary>The start: the AI members held until then fight.</summary>
		protected void ReleaseAIMembers()
		{
			foreach (CreatureScript member in m_members)
			{
				if (!Util.IsNull(member) && !member.IsMySelf)
					member.PauseAI(false);
			}
		}

		/// <summary>Whether every other member is an AI player.</summary>
		protected bool IsAllAIPlayer(CreatureInfo[] members, int spawnIndex)
		{
			for (int i = 0; i < members.Length; i++)
			{
				if (i != spawnIndex && members[i] != null && !IsAIPlayer(members[i]))
					return false;
			}
			return true;
		}

		/// <summary>The members' hall of fame ranks: nothing here shows them, so they are not kept.</summary>
		protected void ApplyHallOfFlame(CreatureInfo[] members)
		{
		}

		protected void SpawnAllPlayers()
		{
			foreach (CreatureScript member in m_members)
			{
				if (Util.IsNull(member))
					continue;
				member.Spawn(member.Position, member.RotationY, member.DealsWhenSpawn, member.IsMySelf ? OnSpawnEnd : null);
			}
		}

		/// <summary>The host drives the AI members; everyone drives their own player.</summary>
		protected void RefreshUnderMyControl()
		{
			foreach (CreatureScript member in m_members)
			{
				if (Util.IsNull(member) || member.IsMySelf)
					continue;
				// (A creature under this client's control keeps no user ID of its own: its info tells.)
				member.IsUnderMyControl = IsAIPlayer(member.CreatureInfo) && Engine.Engine.Instance.IsHost;
			}
		}

		#endregion

		#region End

		/// <summary>The party wins or loses: everyone strikes the pose, then the result follows.</summary>
		protected void FinishCoop(MultiBattleResult result)
		{
			BattleResultType brt = result == MultiBattleResult.Win ? BattleResultType.Win : BattleResultType.Fail;
			foreach (CreatureScript member in m_members)
			{
				if (Util.IsNull(member) || member.IsDead)
					continue;
				if (brt == BattleResultType.Win)
					member.Victory(member.IsMySelf, 1f);
				else
					member.Lose();
			}
			StartCoroutine(WaitAndShowResult(brt, VictoryDelay));
		}

		protected virtual IEnumerator WaitAndShowResult(BattleResultType brt, float delay)
		{
			yield return new WaitForSeconds(delay);
			ShowResult(brt);
		}

		protected void ShowResult(BattleResultType brt)
		{
			CompletedState();
			SetSceneData(brt);
		}

		/// <summary>Fills the result screen.</summary>
		protected virtual void SetSceneData(BattleResultType brt)
		{
		}

		protected override void OnDestoryInherit()
		{
			if (m_waitingUI != null)
				m_waitingUI.Dispose();
			m_waitingUI = null;
			m_allPlayerAssetHolder.UnHold();
			base.OnDestoryInherit();
		}

		#endregion
	}
}
