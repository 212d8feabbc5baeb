using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary;
using UnityEngine;

namespace Assets.Script.Logic.Exploration
{
	/// <summary>
	/// The exploration map: a party roams a large map with its own zones. It plays like the
	/// other party battles, with a notice queue for the rewards found and a mini map.
	/// </summary>
	public class ExplorationLogicScript : AbstractCoopLogicScript
	{
		public Transform[] m_spawnPositions = new Transform[0];
		public ExplorationNoticeUI m_uiNotice;
		public ExplorationMiniMapUI m_miniMapUI;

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

		protected override void GetInitialSpawnInfo(int spawnIndex, out Vector3 position, out float rotationY)
		{
			Transform spawn = m_spawnPositions.Length > 0 ? m_spawnPositions[spawnIndex % m_spawnPositions.Length] : null;
			position = spawn != null ? spawn.position : Vector3.zero;
			rotationY = spawn != null ? spawn.rotation.eulerAngles.y : 0f;
		}

		/// <summary>The party ends the exploration when the server ends the battle.</summary>
		protected override void ProcessFinishLevel()
		{
		}
	}
}
