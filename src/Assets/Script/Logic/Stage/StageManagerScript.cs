using Assets.Script.Engine;
using UnityEngine;

namespace Assets.Script.Logic.Stage
{
	/// <summary>
	/// The monster side of a stage (under the object tagged Stage): starting it begins the
	/// stage's monster spawn managers and fires its start events.
	/// </summary>
	public class StageManagerScript : MonoBehaviour
	{
		public EventReceiveSocket[] m_startEvents = new EventReceiveSocket[0];

		public bool Started { get; private set; }

		/// <summary>Brings every monster of the stage at once (a test cheat).</summary>
		public void ActivateAllForCheat()
		{
			Started = true;
			foreach (MonsterSpawnManagerScript manager in GetComponentsInChildren<MonsterSpawnManagerScript>())
				manager.ActivateAllForCheat();
		}

		/// <summary>Once the stage's monsters have all fallen, the stage is cleared.</summary>
		private void Update()
		{
			if (!Started || Engine.Engine.Instance.StageClearScript.DecidedToBeCleard)
				return;
			foreach (MonsterSpawnManagerScript manager in GetComponentsInChildren<MonsterSpawnManagerScript>())
			{
				if (!manager.IsOver)
					return;
			}
			Engine.Engine.Instance.StageClearScript.ForceStageClear(false);
		}

		public void StartStageManager()
		{
			if (Started)
				return;
			Started = true;
			foreach (MonsterSpawnManagerScript manager in GetComponentsInChildren<MonsterSpawnManagerScript>())
				manager.Begin(0);
			foreach (EventReceiveSocket socket in m_startEvents)
			{
				if (socket != null)
					socket.Activate(Engine.Engine.Instance.Player, gameObject);
			}
		}
	}
}
