using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A protect stage: it fails when a creature to protect dies.
	/// </summary>
	public class ProtectModeScript : MonoBehaviour, IGameMode
	{
		public CreatureScript[] m_protectTargets = new CreatureScript[0];

		private bool m_isHost;

		public void SetCore(bool isHost)
		{
			m_isHost = isHost;
		}

		public bool IsFailed()
		{
			foreach (CreatureScript target in m_protectTargets)
			{
				if (!Util.IsNull(target) && target.IsDead)
					return true;
			}
			return false;
		}
	}
}
