/*
 * Keeps crash objects by NetID and caches an array of them. Add, Remove and Clear drop the cached
 * array, and TargetArray rebuilds it from the dictionary on its next read.
 */
using ServerLibrary;
using ServerLibrary.Packets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IO = System.IO;

namespace Assets.Script
{
    public class CrashObjectRepository
    {
        /// <summary>
        /// Holds one entry per NetID; Add skips invalid or duplicate IDs with a warning instead of
        /// replacing the existing entry.
        /// </summary>
        private readonly Dictionary<ServerLibrary.Packets.NetID, CrashScript> m_targets = new Dictionary<ServerLibrary.Packets.NetID, CrashScript>();

        /// <summary>
        /// Null means the cache is stale and must be rebuilt.
        /// </summary>
        private CrashScript[] m_targetArray;

        public CrashObjectRepository()
        {

        }

        private void ClearTargetArray()
        {
            m_targetArray = null;
        }

        public void Add(CrashScript target)
        {
            if (target.NetID == ServerLibrary.Packets.NetID.Invalid)
            {
                Debug.LogWarning("Invalid NetID to add : " + target.NetID + target.name);
                return;
            }

            if (m_targets.ContainsKey(target.NetID))
            {
                Debug.LogWarning("The same net ID in scene. NetID : " + target.NetID + target.name);
                return;
            }

            m_targets.Add(target.NetID, target);
            ClearTargetArray();
        }

        public void Clear()
        {
            m_targets.Clear();
            ClearTargetArray();
        }

        /// <summary>
        /// Returns null quietly for an invalid ID, and returns null with a warning when the ID is
        /// not stored.
        /// </summary>
        public CrashScript Get(ServerLibrary.Packets.NetID netID)
        {
            if (netID == ServerLibrary.Packets.NetID.Invalid)
            {
                return null;
            }

            CrashScript target;

            if (!m_targets.TryGetValue(netID, out target))
            {
                Debug.LogWarning("Can not find Crash Object NetID: " + netID);
                return null;
            }
            return target;
        }

        /// <summary>
        /// The cache is dropped even when the ID was not present.
        /// </summary>
        public void Remove(ServerLibrary.Packets.NetID netID)
        {
            m_targets.Remove(netID);
            ClearTargetArray();
        }

        public IEnumerable<CrashScript> Targets
        {
            get
            {
                return m_targets.Values;
            }
        }

        /// <summary>
        /// Returns the same array instance until the next Add, Remove or Clear, so repeated reads
        /// do not allocate.
        /// </summary>
        public CrashScript[] TargetArray
        {
            get
            {
                if (m_targetArray == null)
                {
                    m_targetArray = m_targets.Values.ToArray();
                }
                return m_targetArray;
            }
        }
    }
}
