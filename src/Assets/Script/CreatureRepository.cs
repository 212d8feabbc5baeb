using System.Collections.Generic;
using System.Linq;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The creatures of the scene by NetID, for lookups by packets and for targeting.
	/// </summary>
	public class CreatureRepository
	{
		private readonly Dictionary<NetID, CreatureScript> m_targets = new Dictionary<NetID, CreatureScript>();
		private CreatureScript[] m_clonedTargets;

		/// <summary>
		/// While a camera casting runs, creatures that appear are kept hidden until it ends.
		/// </summary>
		public bool HideNewCreatures { get; set; }

		public void Add(CreatureScript target)
		{
			if (target.NetID == NetID.Invalid)
			{
				Debug.LogWarning("Invalid NetID to add : " + target.name);
				return;
			}
			if (m_targets.ContainsKey(target.NetID))
			{
				Debug.LogWarning("The same net ID in scene. NetID : " + target.NetID + " " + target.name);
				return;
			}
			m_targets.Add(target.NetID, target);
			m_clonedTargets = null;
		}

		public void Remove(NetID netID)
		{
			if (m_targets.Remove(netID))
				m_clonedTargets = null;
		}

		public void Clear()
		{
			m_targets.Clear();
			m_clonedTargets = null;
		}

		/// <summary>The creature with the NetID, or null.</summary>
		public CreatureScript Get(NetID netID)
		{
			if (netID == NetID.Invalid)
				return null;
			CreatureScript target;
			if (!m_targets.TryGetValue(netID, out target))
				return null;
			return target;
		}

		public IEnumerable<CreatureScript> Targets
		{
			get { return m_targets.Values; }
		}

		/// <summary>A copy of the creatures, safe to walk while creatures come and go.</summary>
		public CreatureScript[] ClonedTargets
		{
			get
			{
				if (m_clonedTargets == null)
					m_clonedTargets = m_targets.Values.ToArray();
				return m_clonedTargets;
			}
		}

		/// <summary>Whether a new creature may be shown now; the local player always is.</summary>
		public bool CheckCasting(CreatureScript creature)
		{
			return !HideNewCreatures || creature.IsMySelf;
		}
	}
}
