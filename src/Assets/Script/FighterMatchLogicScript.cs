using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// A match of players whom the player's client drives with the PvP player's AI (the free-for-all,
	/// the guild battle): it tells the game server its map is loaded, places the fighters the server
	/// lists, starts on the server's word and tells it when the time is out.
	/// </summary>
	public abstract class FighterMatchLogicScript : MultiBattleLogicScript
	{
		protected static class Engine { public static Assets.Script.Engine.Engine Instance { get { return Assets.Script.Engine.Engine.Instance; } } }

		/// <summary>The fighters' places, by the member info's spawn order.</summary>
		public Transform[] m_spawnPositions;

		private Handle m_userControlLockHandle;

		protected override void InitInherit()
		{
			base.InitInherit();
			WaitingState();
			Engine.Instance.HasToSync = SyncTo.GameServer;
			NotifyLoadingComplete();
		}

		protected override void OnMemberJoin(MultiBattleMemberJoinPacket packet)
		{
		}

		protected override void OnMemberLeave(MultiBattleMemberLeavePacket packet)
		{
		}

		protected override void MakePublicRoom(MatchMakePublicNotifyPacket packet)
		{
		}

		/// <summary>The player at its place.</summary>
		protected void SpawnPlayer(CreatureInfo info, Transform place)
		{
			Engine.Instance.BaseCampPosition = place.position;
			InitPlayer(place.position, place.rotation.eulerAngles.y, info.NetID);
			Engine.Instance.Player.Spawn(place.position, place.rotation.eulerAngles.y, null, null);
		}

		/// <summary>Another fighter at its place, on the player's team or not, moved by the PvP player's AI from the start on.</summary>
		protected CreatureScript SpawnFighter(CreatureInfo info, Transform place, bool isMyTeam)
		{
			CreatureScript other = Engine.Instance.InstantiateCreature(info.ClassID, place.position, place.rotation.eulerAngles.y);
			other.HasNameMark = true;
			other.InitCreature(info, true, false, isMyTeam, true, CreatureShaderUtil.LightQuality.OnePixelLight);
			other.InitAI(SystemAIType.PvpPlayer, Vector3.zero, 0);
			other.PauseAI(true);
			other.Spawn(other.Position, other.RotationY, null, null, false);
			return other;
		}

		/// <summary>The fighters at a common health (as the league's), all on the HUD's score board; the player waits for the start.</summary>
		protected void ShowFighters(List<CreatureScript> fighters, IEnumerable<CreatureInfo> members)
		{
			EqualizeHp(fighters.ToArray(), Engine.Instance.DataManager.m_pvpHpOffenceFactor);
			PartyScoreContainer board = CombatHUDScene.GetMultiBattlePartyScoreContainer();
			foreach (CreatureInfo info in members)
			{
				CombatHUDScene.AddMultiBattleCreatureInfo(info);
				board.OnStartItemSetting(info);
			}
			m_userControlLockHandle = Engine.Instance.UserControlHalt.LockHalt();
		}

		/// <summary>The fight begins: the player and the other fighters are let go and the match's time runs.</summary>
		protected void StartMatch()
		{
			CallMultiBattleStartEvents();
			SetLevelStartTime();
			Engine.Instance.UserControlHalt.UnlockHalt(m_userControlLockHandle);
			foreach (CreatureScript creature in Engine.Instance.CreatureRepository.Targets)
				creature.PauseAI(false);
			if (m_combatTimer != null)
			{
				m_combatTimer.Begin();
				m_combatTimer.OnTimeOver += OnTimeOver;
			}
			StartedState();
		}

		/// <summary>The time is out: the game server is told and ends the match.</summary>
		void OnTimeOver()
		{
			if (IsFinishedOrCompletedState())
				return;
			FinishState(true);
			Engine.Instance.Network.Send(new CoopTimeoutNotifyPacket(), true);
		}
	}
}
