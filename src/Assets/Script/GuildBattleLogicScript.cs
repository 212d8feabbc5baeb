using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.GuildBattle;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The guild battle: the game server lists both sides (the player's guild's fighters and the
	/// other guild's), whom the player's client drives with the AI but the player, each at its side's
	/// spawn place; the guild battle window shows the sides and counts down to the fight, the score
	/// notices fill the HUD's score board, and the end packet (after a side is down, or the time's
	/// out) shows the window's result, whose exit goes to the village.
	/// </summary>
	public class GuildBattleLogicScript : FighterMatchLogicScript
	{
		private readonly List<CreatureScript> m_mates = new List<CreatureScript>();
		private readonly List<CreatureScript> m_enemies = new List<CreatureScript>();
		/// <summary>The score board: both sides' fighters, the player's side first.</summary>
		private GuildMemberScore[] m_scores;
		/// <summary>The guild battle window while it shows the result.</summary>
		private GuildBattleInGameDialog m_resultWindow;

		protected override CombatType GetCombatType() { return CombatType.GuildBattle; }

		protected override bool ProcessPacketInherit(IPacket packet)
		{
			if (base.ProcessPacketInherit(packet)) return true;

			switch (packet.ID)
			{
				case PacketID.GuildBattleJoinNotify:
					GuildBattleJoinNotifyPacket join = (GuildBattleJoinNotifyPacket)packet;
					Engine.Instance.UIContainer.GuildBattleInGameDialog.OnGuildEmblemInfo(join.MyGuildEmblemInfo, join.TargetGuildEmblemInfo);
					Engine.Instance.UIContainer.GuildBattleInGameDialog.OnGuildRankingInfo(join.MyTeamRanking, join.TargetTeamRanking);
					return true;
				case PacketID.GuildBattleMemberInfo:
					OnMemberInfo((GuildBattleMemberInfoPacket)packet);
					return true;
				case PacketID.MultiGuildBattleStart:
					StartCoroutine(StartAfterCountDown());
					return true;
				case PacketID.MultiBattleGuildBattleScoreNotify:
					OnScoreNotify((MultiBattleGuildBattleScoreNotifyPacket)packet);
					return true;
				case PacketID.MultiGuildBattleEnd:
					OnGuildBattleEnd((MultiGuildBattleEndPacket)packet);
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The sides: the player at its place, its guild's others and the other guild's at theirs
		/// with the PvP player's AI on their team; the score board lists them all and the guild
		/// battle window shows the sides.
		/// </summary>
		void OnMemberInfo(GuildBattleMemberInfoPacket packet)
		{
			TicketInfo ticketInfo = new TicketInfo();
			ticketInfo.TicketType = TicketType.GUILD_BATTLE;
			ticketInfo.TicketCount = packet.TicketCount;
			Engine.Instance.TicketManager.Set(ticketInfo.TicketType, ticketInfo);
			Engine.Instance.ChallengeModeDataManager.SetGuildBattleTicket(packet.TicketCount);
			Engine.Instance.InventoryManager.CurrentGem = packet.Gem;

			Engine.Instance.InitDynamicCreatureNetID(packet.MyTeamSpawnIndexs[0]);
			InitBaseUI();
			SetAutoPlayButton();

			List<CreatureInfo> members = new List<CreatureInfo>(packet.MyCreatureInfos);
			members.AddRange(packet.TargetCreatureInfos);
			m_scores = new GuildMemberScore[members.Count];
			for (int i = 0; i < members.Count; i++)
			{
				bool mate = i < packet.MyCreatureInfos.Length;
				Transform place = m_spawnPositions[mate ? packet.MyTeamSpawnIndexs[i] : packet.TargetTeamSpawnIndexs[i - packet.MyCreatureInfos.Length]];
				if (i == 0)
					SpawnPlayer(members[i], place);
				else
					(mate ? m_mates : m_enemies).Add(SpawnFighter(members[i], place, mate));
				m_scores[i].NetID = members[i].NetID;
			}

			List<CreatureScript> fighters = new List<CreatureScript>(m_mates) { Engine.Instance.Player };
			fighters.AddRange(m_enemies);
			ShowFighters(fighters, members);
			Engine.Instance.UIContainer.GuildBattleInGameDialog.gameObject.SetActive(true);
			Engine.Instance.UIContainer.GuildBattleInGameDialog.SetStartData(packet.MyCreatureInfos, packet.TargetCreatureInfos, packet.MyTeamType);
		}

		/// <summary>The fight begins once the window's countdown is over; the window gives way to the HUD.</summary>
		IEnumerator StartAfterCountDown()
		{
			yield return new WaitForSeconds(GuildBattleInGameDialog.COUNT_DOWN);
			Engine.Instance.UIContainer.GuildBattleInGameDialog.gameObject.SetActive(false);
			StartMatch();
		}

		/// <summary>The fighters' scores in the member info's order (a rise is a kill); the board shows them highest first.</summary>
		void OnScoreNotify(MultiBattleGuildBattleScoreNotifyPacket packet)
		{
			for (int i = 0; i < m_scores.Length && i < packet.Scores.Length; i++)
			{
				if (packet.Scores[i] > m_scores[i].RankScore)
					m_scores[i].KillCount++;
				m_scores[i].RankScore = packet.Scores[i];
			}
			GuildMemberScore[] sorted = (GuildMemberScore[])m_scores.Clone();
			System.Array.Sort(sorted, (a, b) => b.RankScore.CompareTo(a.RankScore));
			CombatHUDScene.GetMultiBattlePartyScoreContainer().OnGuildSetAllItemList(sorted);
		}

		/// <summary>The player down, its guild's others fight on; the game server ends the match when a side is down.</summary>
		protected override void OnPlayerDead()
		{
		}

		protected override void ProcessFinishLevel()
		{
			if (State == ProgressState.Started && ((Engine.Instance.Player.IsDead && m_mates.TrueForAll(c => c.IsDead)) || m_enemies.TrueForAll(c => c.IsDead)))
				FinishState(true);
		}

		/// <summary>The match's end: the guild battle window shows the sides' scores and the guild's new score and rank.</summary>
		void OnGuildBattleEnd(MultiGuildBattleEndPacket packet)
		{
			SetLevelEndTime();
			CompletedState();
			if (m_combatTimer != null)
				m_combatTimer.Stop();
			m_combatUI.Disable();
			Engine.Instance.UserControlHalt.LockHalt();
			GuildBattleInGameDialog dialog = Engine.Instance.UIContainer.GuildBattleInGameDialog;
			if (dialog.IsLose(packet))
				Engine.Instance.Player.Lose();
			else
				Engine.Instance.Player.Victory(false, 1);
			StartCoroutine(ShowResultUI(dialog, packet));
		}

		IEnumerator ShowResultUI(GuildBattleInGameDialog dialog, MultiGuildBattleEndPacket packet)
		{
			yield return new WaitForSeconds(VictoryDelay);
			Engine.Instance.HideInteractiveUI = true;
			Engine.Instance.NoDamage.LockHalt();
			Engine.Instance.BattleHalt.LockHalt();
			dialog.gameObject.SetActive(true);
			dialog.OnExit += OnExit;
			m_resultWindow = dialog;
			dialog.SetEndData(packet);
		}

		/// <summary>The result window (which outlives the battle's scene) closes as the village opens.</summary>
		protected override void OnDestoryInherit()
		{
			if (m_resultWindow != null)
			{
				m_resultWindow.OnExit -= OnExit;
				m_resultWindow.gameObject.SetActive(false);
			}
			base.OnDestoryInherit();
		}
	}
}
