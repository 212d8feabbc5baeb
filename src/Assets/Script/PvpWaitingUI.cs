/*
 * The constructor places the camera and the player's creature around a shared far-away offset.
 * OnOtherPlayerJoin records the opponent's figures and builds the opponent creature, and
 * OnOtherPlayerLeave tears it down. Ready and Exit only forward to the callbacks the owner
 * supplied. Dispose destroys everything the instance created.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The waiting room of a league match: a show window far from the level where the player
	/// and, once one joins, the opponent stand facing each other, with the opponent's league,
	/// rank and win streak.
	/// </summary>
	public class PvpWaitingUI
	{
		/// <summary>
		/// Every object of this scene is shifted by this vector, so it stands apart from the
		/// level's own objects.
		/// </summary>
		private static readonly Vector3 Offset = new Vector3(1000f, 1000f, 1000f);

		private readonly AttachComponent m_attachComponent;
		private readonly Action m_onReady;
		private readonly Action m_onExit;
		private readonly GameObject m_cameraInstance;
		private readonly CreatureScript m_myCreature;
		private CreatureScript m_otherCreature;

		public PvpWaitingUI(GameObject cameraPrefab, Material bgMaterial, AttachComponent attachComponent, Action onReady, Action onExit)
		{
			m_attachComponent = attachComponent;
			m_onReady = onReady;
			m_onExit = onExit;
			if (cameraPrefab != null)
			{
				m_cameraInstance = UnityEngine.Object.Instantiate(cameraPrefab);
				// The camera prefab keeps its own framing and is only moved by the same offset as
				// the creatures.
				m_cameraInstance.transform.position += Offset;
			}
			// The player stands 1 unit to the left facing 90° and the opponent 1 unit to the right
			// facing 270°, so the two face each other across 2 units.
			m_myCreature = Engine.Engine.CreateShowWindowCreature(Engine.Engine.Instance.PlayerInfo, Offset + new Vector3(-1f, 0f, 0f), Quaternion.Euler(0f, 90f, 0f), true, true);
			m_myCreature.Stand();
		}

		public int OtherLeagueClass { get; private set; }
		public int OtherRanking { get; private set; }
		public int OtherSuccessiveWin { get; private set; }
		public CreatureInfo OtherInfo { get; private set; }

		public void OnOtherPlayerJoin(int leagueClass, int ranking, int successiveWin, CreatureInfo otherInfo)
		{
			// The previous opponent is cleared first, so there is never more than one opponent
			// creature.
			OnOtherPlayerLeave();
			OtherLeagueClass = leagueClass;
			OtherRanking = ranking;
			OtherSuccessiveWin = successiveWin;
			OtherInfo = otherInfo;
			// With no info the league, rank and streak are still recorded, but no creature is
			// shown.
			if (otherInfo == null)
				return;
			m_otherCreature = Engine.Engine.CreateShowWindowCreature(otherInfo, Offset + new Vector3(1f, 0f, 0f), Quaternion.Euler(0f, 270f, 0f), false, true);
			m_otherCreature.Stand();
		}

		public void OnOtherPlayerLeave()
		{
			OtherInfo = null;
			if (!Util.IsNull(m_otherCreature))
				m_otherCreature.DestroyNow(true);
			m_otherCreature = null;
		}

		public void Ready()
		{
			if (m_onReady != null)
				m_onReady();
		}

		public void Exit()
		{
			if (m_onExit != null)
				m_onExit();
		}

		public void Dispose()
		{
			// The opponent is torn down first, then the player's creature, then the camera.
			OnOtherPlayerLeave();
			if (!Util.IsNull(m_myCreature))
				m_myCreature.DestroyNow(true);
			if (m_cameraInstance != null)
				UnityEngine.Object.Destroy(m_cameraInstance);
		}
	}
}
