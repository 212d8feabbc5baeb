/*
 * Looks up effect table rows by EffectTableID. The dictionary is built from the serialized
 * m_effects array on the first lookup and is reused after that.
 */
using System.Collections.Generic;

namespace Assets.Script.Engine.Effect
{
    public class EffectPrefabTableScript : UnityEngine.MonoBehaviour
    {
        public EffectPrefabInfo[] m_effects;
        private Dictionary<EffectTableID, EffectPrefabInfo> m_dictionary;

        public EffectPrefabInfo GetInfo(EffectTableID id)
        {
            if (m_dictionary == null)
                BuildDictionary();

            // An id that is not in the table makes the indexer throw KeyNotFoundException.
            return m_dictionary[id];
        }

        private void BuildDictionary()
        {
            m_dictionary = new Dictionary<EffectTableID, EffectPrefabInfo>(m_effects.Length);

            foreach (var info in m_effects)
                m_dictionary.Add(new EffectTableID(info.m_id), info);
        }
    }
}
