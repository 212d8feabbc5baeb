/*
 * One serialized table row, mapping a numeric id to a prefab reference or an asset bundle path.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
    [Serializable]
    public class EffectPrefabInfo
    {
        public int m_id;
        public GameObject m_prefab;

        [AssetBundlePath(typeof(GameObject))]
        public string m_prefabPath;

        public string Name = "noname";
    }
}
