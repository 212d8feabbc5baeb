/*
 * The stage fails as soon as any listed hostage is dead without having completed rescue.
 * RescuedCount counts hostages flagged Rescued, and entries that are null are skipped in both
 * checks.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A rescue stage: it fails when a hostage dies before being rescued.
	/// </summary>
	public class RescueModeScript : MonoBehaviour, IGameMode
	{
		public CreatureScript[] m_hostages = new CreatureScript[0];

		private bool m_isHost;

		public void SetCore(bool isHost)
		{
			m_isHost = isHost;
		}

		public bool IsFailed()
		{
			foreach (CreatureScript hostage in m_hostages)
			{
				// A hostage that dies after RescueCompleted is set does not fail the stage.
				if (!Util.IsNull(hostage) && hostage.IsDead && !hostage.RescueCompleted)
					return true;
			}
			return false;
		}

		public int RescuedCount
		{
			get
			{
				int count = 0;
				foreach (CreatureScript hostage in m_hostages)
				{
					if (!Util.IsNull(hostage) && hostage.Rescued)
						count++;
				}
				return count;
			}
		}
	}
}
