using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Makes a group of monsters act together: it keeps the animation each member is to play
	/// (with its count) and its members' deaths, and fires its events on the group's first hit,
	/// when all its members are dead and when one enters a target.
	/// </summary>
	public class GroupActionScript : MonoBehaviour
	{
		public class MonsterInfo
		{
			public string m_animationName;
			public int m_animationCount;
			public bool m_dead;
		}

		public EventReceiveSocket[] m_allDeadEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_firstDamagedEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_enterTargetEvents = new EventReceiveSocket[0];

		public readonly Dictionary<NetID, MonsterInfo> m_monsterInfos = new Dictionary<NetID, MonsterInfo>();
		private bool m_damaged;

		/// <summary>A member joins and is to play the animation count times.</summary>
		public void Register(NetID netID, string animationName, int animationCount)
		{
			m_monsterInfos[netID] = new MonsterInfo { m_animationName = animationName, m_animationCount = animationCount };
		}

		private MonsterInfo Get(NetID netID)
		{
			MonsterInfo info;
			return m_monsterInfos.TryGetValue(netID, out info) ? info : null;
		}

		public void Animation(NetID netID, string animationName)
		{
		}

		public void Skill(NetID netID, int skillIndex)
		{
		}

		public void OnDamaged(NetID netID)
		{
			if (m_damaged)
				return;
			m_damaged = true;
			Fire(m_firstDamagedEvents);
		}

		public void OnDie(NetID netID)
		{
			MonsterInfo info = Get(netID);
			if (info == null)
				return;
			info.m_dead = true;
			foreach (MonsterInfo other in m_monsterInfos.Values)
			{
				if (!other.m_dead)
					return;
			}
			Fire(m_allDeadEvents);
		}

		public void OnTriggerEnterMonster(NetID netID, DummyTargetScript dummyTargetScript)
		{
			if (Get(netID) != null)
				Fire(m_enterTargetEvents);
		}

		private void Fire(EventReceiveSocket[] sockets)
		{
			foreach (EventReceiveSocket socket in sockets)
			{
				if (socket != null)
					socket.Activate(Engine.Instance.Player, gameObject);
			}
		}
	}
}
