using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Every monster spawn manager of the scene (the objects tagged SpawnManager), begun and
	/// stopped together; over when all of them are.
	/// </summary>
	public class MonsterSpawnManagers
	{
		private readonly List<MonsterSpawnManagerScript> m_managers = new List<MonsterSpawnManagerScript>();

		public MonsterSpawnManagers()
		{
			GameObject[] tagged = GameObject.FindGameObjectsWithTag("SpawnManager");
			if (tagged == null)
				return;
			foreach (GameObject go in tagged)
			{
				MonsterSpawnManagerScript manager = go.GetComponent<MonsterSpawnManagerScript>();
				if (manager != null)
					m_managers.Add(manager);
			}
		}

		public bool HasSpawnManagerScript
		{
			get { return m_managers.Count > 0; }
		}

		public bool IsOver
		{
			get
			{
				foreach (MonsterSpawnManagerScript manager in m_managers)
				{
					if (!manager.IsOver)
						return false;
				}
				return true;
			}
		}

		public void Begin()
		{
			foreach (MonsterSpawnManagerScript manager in m_managers)
				manager.Begin(0);
		}

		public void Stop()
		{
			foreach (MonsterSpawnManagerScript manager in m_managers)
				manager.Stop();
		}
	}
}
