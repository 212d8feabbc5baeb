/*
 * Tracks a list of invincibility locks, each with an optional lifetime and a damage-lock flag, and
 * reports invincible while any lock remains. Add returns a handle, and Remove uses that handle to
 * drop a lock early. Update ages the timed locks and removes the ones that run out.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Script.Engine
{
    public class InvincibleLocker
    {
        private readonly List<KeyValuePair<Handle, Element>> m_elements = new List<KeyValuePair<Handle, Element>>();


        private class Element
        {
            /// <summary>
            /// Seconds left; float.MaxValue marks a lock that never runs out on its own and must be
            /// removed by handle.
            /// </summary>
            private float m_remainTime;

            public Element(float remainTime, bool damageLock)
            {
                m_remainTime = remainTime;
                DamageLock = damageLock;
            }
            public bool DamageLock { get; set; }

            public void Update(float deltaTime)
            {
                if (m_remainTime == float.MaxValue)
                    return;

                m_remainTime -= deltaTime;
            }

            public bool IsEnd
            {
                // A lock added with a time of 0 or less has already ended, and the next Update
                // removes it.
                get { return m_remainTime <= 0; }
            }
        }

        public void Update(float deltaTime)
        {
            var i = 0; 
            // The index only advances when nothing was removed, so the entry shifted into slot i
            // is not skipped.
            while (i<m_elements.Count)
            {
                var element = m_elements[i].Value;
                element.Update(deltaTime);
                if (element.IsEnd)
                    m_elements.RemoveAt(i);
                else
                    ++i;
            }
        }

        public Handle Add(float maintainTime = float.MaxValue, bool damageLock = false )
        {
            var handle = new Handle();
            m_elements.Add(new KeyValuePair<Handle, Element>(handle, new Element(maintainTime, damageLock)));
            return handle;
        }

        public void Remove(Handle handle)
        {
            for (var i = 0; i < m_elements.Count; ++i)
            {
                // Only the first entry whose key equals the handle is removed. An unknown handle
                // does nothing.
                if (m_elements[i].Key == handle)
                {
                    m_elements.RemoveAt(i);
                    break;
                }
            }
        }

        public bool IsInvincible
        {
            get { return m_elements.Count > 0; }
        }

        public bool IsDamageLocked
        {
            get
            {
                if (m_elements.Count == 0)
                {
                    return false;
                }

                // True if at least one live lock asks to block damage.
                return m_elements.Any( keyValuePair => keyValuePair.Value.DamageLock);
            }
        }
    }
}
