using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The free-for-all battle: the game server lists the fighters (the player and the other players,
	/// whom the player's client drives with the AI, as the league's opponent), each at its spawn place;
	/// its score notices fill the HUD's score board, and its end packet (after the player or all the
	/// others are down, or the time's out) shows the PVP result screen, whose exit goes to the village.
	/// </summary>
	public class FreeForAllLogicScript : FighterMatchLogicScript
	{
		private readonly List<CreatureScript> m_others = new List<CreatureScript>();
		/// <summary>The score board, in the member info's order.</summary>
		private FreeForAllScore[] m_scores;

		protected override CombatType GetCombatType() { return CombatType.FreeForAll; }

		protected override bool ProcessPacketInherit(IPacket packet)
		{
			if (base.ProcessPacketInherit(packet)) return true;

			switch (packet.ID)
			{
				case PacketID.MultiBattleFreeForAllMemberInfo:
					OnMemberInfo((MultiBattleFreeForAllMemberInfoPacket)packet);
					return true;
				case PacketID.MultiBattleFreeForAllStart:
					StartMatch();
					return true;
				case PacketID.MultiBattleFreeForAllScoreNotify:
					OnScoreNotify((MultiBattleFreeForAllScoreNotifyPacket)packet);
					return true;
				case PacketID.MultiBattleFreeForAllEnd:
					OnFreeForAllEnd((MultiBattleFreeForAllEndPacket)packet);
					return true;
				default:
					return false;
			}
		}

		/// <summary>The fighters: the player at its place, the others at theirs with the PvP player's AI; the score board lists them all.</summary>
		void OnMemberInfo(MultiBattleFreeForAllMemberInfoPacket packet)
		{
			TicketInfo ticketInfo = new TicketInfo();
			ticketInfo.TicketType = TicketType.FREE_FOR_ALL;
			ticketInfo.TicketCount = packet.TicketCount;
			ticketInfo.RemainSec = packet.RemainSec;
			Engine.Instance.TicketManager.Set(ticketInfo.TicketType, ticketInfo);
			Engine.Instance.InventoryManager.CurrentGem = packet.TotalGem;

			Engine.Instance.InitDynamicCreatureNetID(packet.SpawnIndex);
			InitBaseUI();
			SetAutoPlayButton();

			m_scores = new FreeForAllScore[packet.Members.Length];
			for (int i = 0; i < packet.Members.Length; i++)
			{
				CreatureInfo info = packet.Members[i];
				Transform place = m_spawnPositions[i];
				if (i == packet.SpawnIndex)
					SpawnPlayer(info, place);
				else
					m_others.Add(SpawnFighter(info, place, false));
				m_scores[i].NetID = info.NetID;
			}

			ShowFighters(new List<CreatureScript>(m_others) { Engine.Instance.Player }, packet.Members);
		}

		/// <summary>
		/// The fighters' scores in the member info's order: a fighter whose score rose has struck
		/// one down; the board shows them highest first.
		/// </summary>
		void OnScoreNotify(MultiBattleFreeForAllScoreNotifyPacket packet)
		{
			for (int i = 0; i < m_scores.Length && i < packet.Scores.Length; i++)
			{
				if (packet.Scores[i] > m_scores[i].RankScore)
					m_scores[i].KillCount++;
				m_scores[i].RankScore = packet.Scores[i];
			}
			FreeForAllScore[] sorted = (FreeForAllScore[])m_scores.Clone();
			Array.Sort(sorted, (a, b) => b.RankScore.CompareTo(a.RankScore));
			CombatHUDScene.GetMultiBattlePartyScoreContainer().OnSetAllItemList(sorted);
		}

		/// <summary>The match stops with the player down: the game server, told of it, ends the match.</summary>
		protected override void OnPlayerDead()
		{
			if (m_combatTimer != null)
				m_combatTimer.Stop();
		}

		protected override void ProcessFinishLevel()
		{
			if (State == ProgressState.Started && (Engine.Instance.Player.IsDead || m_others.TrueForAll(c => c.IsDead)))
				FinishState(true);
		}

		/// <summary>The match's end: the free-for-all's record takes the new score and rank, and the result screen shows them.</summary>
		void OnFreeForAllEnd(MultiBattleFreeForAllEndPacket packet)
		{
			if (State == ProgressState.Waiting)
			{
				OnExit();
				Engine.Instance.PacketPopLocker.Locked = true;
				return;
			}

			SetLevelEndTime();
			FreeForAllInfoConfirmPacket record = Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo;
			int oldRank = record.Ranking;
			long oldScore = record.RankScore;
			record.RankScore = packet.RankScore;
			record.Ranking = packet.TotalRanking;
			record.TotalUserCount = packet.TotalUser;
			Engine.Instance.InventoryManager.CurrentHonor = packet.HonorPoint;

			CompletedState();
			m_combatUI.Disable();
			Engine.Instance.UserControlHalt.LockHalt();
			bool win = packet.Result == MultiBattleResult.Win;
			if (win)
				Engine.Instance.Player.Victory(false, 1);
			else
				Engine.Instance.Player.Lose();

			string title = string.Format("{0} - {1} {2}", UIStringDatas.GetString(win ? UIStringDatas.StringData.ResultWin : UIStringDatas.StringData.ResultLose),
				UIStringDatas.GetString(UIStringDatas.StringData.FreeForAllKillCount), packet.KillCount);
			string time = UIUnitConverter.SecondsToTime(GetLevelElapsedTime(10 * 1000 * 1000));
			StartCoroutine(ShowResultUI(win, title, oldRank, packet.TotalRanking, packet.RankScore - oldScore, time, packet.BaseHonorPoint + packet.BonusHonorPoint));
		}

		IEnumerator ShowResultUI(bool win, string title, int oldRank, int newRank, long rankScoreOffset, string time, int honorPoint)
		{
			yield return new WaitForSeconds(VictoryDelay);
			Engine.Instance.HideInteractiveUI = true;
			Engine.Instance.NoDamage.LockHalt();
			Engine.Instance.BattleHalt.LockHalt();
			UIContainer container = Engine.Instance.UIContainer;
			container.SceneChange(UIContainer.SceneType.ScenePVPResult);
			PVPResultScene resultScene = container.GetComponentInChildren<PVPResultScene>();
			resultScene.OnExit += OnExit;
			resultScene.SetData(win, title, 0, oldRank, newRank, rankScoreOffset, 0, time, honorPoint, 0, null);
		}
	}
}
