using System;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The monsters of a stage in groups (waves): Begin brings a group's monsters to life (each
	/// with a fresh NetID, driven by the host, with its AI), and the next group follows when the
	/// current one is dead, until the last. IsOver once every group has fallen.
	/// </summary>
	public class MonsterSpawnManagerScript : MonoBehaviour
	{
		[Serializable]
		public class MonsterGroup
		{
			/// <summary>The group's monsters, placed in the scene and switched off until their wave.</summary>
			public CreatureScript[] m_monsters = new CreatureScript[0];
			/// <summary>Whether the next group comes by itself when this one is dead.</summary>
			public bool m_autoNext = true;

			[NonSerialized]
			public bool m_began;

			public bool IsAllDead
			{
				get
				{
					foreach (CreatureScript monster in m_monsters)
					{
						if (!Util.IsNull(monster) && !monster.IsDead)
							return false;
					}
					return true;
				}
			}

			public void Activate()
			{
				m_began = true;
				foreach (CreatureScript monster in m_monsters)
				{
					if (Util.IsNull(monster))
						continue;
					monster.gameObject.SetActive(true);
					var info = new CreatureInfo(monster.CreatureType, string.Empty, monster.name, monster.ClassID,
						new NetID(Engine.Instance.GetDynamicCreatureNetID()), monster.m_maxHp, new Level(1), Exp.Zero, null, new SkillGrownID[0]);
					monster.InitCreature(info, Engine.Instance.IsHost, false, false);
					monster.InitAI();
					monster.Spawn(monster.Position, monster.RotationY, monster.DealsWhenSpawn);
				}
			}

			/// <summary>Switches the fallen group off after the delay.</summary>
			public IEnumerator DeactivateWithDelay(float delay)
			{
				yield return new WaitForSeconds(delay);
				foreach (CreatureScript monster in m_monsters)
				{
					if (!Util.IsNull(monster))
						monster.gameObject.SetActive(false);
				}
			}
		}

		public MonsterGroup[] m_groups = new MonsterGroup[0];

		private int m_currentGroupIndex = -1;
		private bool m_stopped;

		private void Awake()
		{
			foreach (MonsterGroup group in m_groups)
			{
				foreach (CreatureScript monster in group.m_monsters)
				{
					if (!Util.IsNull(monster))
						monster.gameObject.SetActive(false);
				}
			}
		}

		public int CurrentGroupIndex
		{
			get { return m_currentGroupIndex; }
		}

		public int LastGroupIndex
		{
			get { return m_groups.Length - 1; }
		}

		public bool IsLastGroup
		{
			get { return m_currentGroupIndex >= LastGroupIndex; }
		}

		public MonsterGroup CurrentMonsterGroup
		{
			get { return m_currentGroupIndex >= 0 && m_currentGroupIndex < m_groups.Length ? m_groups[m_currentGroupIndex] : null; }
		}

		public bool IsCurrentMonsterGroupAllDead()
		{
			MonsterGroup group = CurrentMonsterGroup;
			return group != null && group.m_began && group.IsAllDead;
		}

		/// <summary>Every group has come and fallen (or the manager was stopped).</summary>
		public bool IsOver
		{
			get
			{
				if (m_stopped)
					return true;
				return m_groups.Length == 0 || (IsLastGroup && IsCurrentMonsterGroupAllDead());
			}
		}

		public void Begin(int groupIndex = 0)
		{
			m_stopped = false;
			if (groupIndex < 0 || groupIndex >= m_groups.Length)
				return;
			m_currentGroupIndex = groupIndex;
			m_groups[groupIndex].Activate();
		}

		public void Stop()
		{
			m_stopped = true;
		}

		private void Update()
		{
			if (m_stopped || !IsCurrentMonsterGroupAllDead() || IsLastGroup)
				return;
			if (CurrentMonsterGroup.m_autoNext)
				Begin(m_currentGroupIndex + 1);
		}

		/// <summary>Brings every group at once (a test cheat).</summary>
		public void ActivateAllForCheat()
		{
			for (int i = 0; i < m_groups.Length; i++)
			{
				if (!m_groups[i].m_began)
					m_groups[i].Activate();
			}
			m_currentGroupIndex = LastGroupIndex;
		}
	}
}
