/*
 * Describes one effect to spawn, either as a prefab that is already loaded or as an asset path to
 * load later, together with where to place it and what to attach it to. The position and rotation
 * are stored in one of two ways: as world values, or relative to ParentTransform. WorldPos and
 * WorldRot convert between the stored values and world space. EffectAttacher reads IsValid and
 * IsAsync to choose between spawning the effect now and queueing an asynchronous load. It then
 * reads Pos, Rot, IsWorldCoord, Dettach and IgnoreParentScale to place the instance.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
    public class EffectAttachInfo
    {
        public EffectAttachInfo(EffectTableID effectTableId)
        {
            // A prefab found in the table wins over its path. If the table entry has neither, both
            // fields stay null, so IsValid is false.
            var effectPrefabInfo = Engine.Instance.DataManager.m_effectPrefabTable.GetInfo(effectTableId);
            if (effectPrefabInfo == null)
                return;

            if (effectPrefabInfo.m_prefab != null)
            {
                EffectPrefab = effectPrefabInfo.m_prefab;
                EffectPrefabAssetPath = null;
            }
            else if (!String.IsNullOrEmpty(effectPrefabInfo.m_prefabPath))
            {
                EffectPrefab = null;
                EffectPrefabAssetPath = effectPrefabInfo.m_prefabPath;
            }
        }

        public EffectAttachInfo(GameObject effectPrefab)
        {
            EffectPrefab = effectPrefab;
            // Using an empty path keeps IsAsync false, so this info is always instantiated
            // immediately.
            EffectPrefabAssetPath = string.Empty;
        }

        public EffectAttachInfo(string effectPrefabAssetPath)
        {
            EffectPrefab = null;
            EffectPrefabAssetPath = effectPrefabAssetPath;
        }

        public GameObject EffectPrefab;
        public string EffectPrefabAssetPath;
        public string AttachBoneName = String.Empty;
        public bool Dettach;
        public bool Important;
        public bool DontAvoidExploration;

        /// <summary>
        /// These are world values when m_isWorldCoord is set. Otherwise they are relative to
        /// ParentTransform, or to the owner transform EffectAttacher uses when ParentTransform is
        /// null.
        /// </summary>
        private Vector3 m_pos = Vector3.zero;
        private Quaternion m_rot = Quaternion.identity;
        private bool m_isWorldCoord;
        private bool m_ignoreParentScale;

        public Transform ParentTransform;
        public Transform OtherTransform;

        public Vector3 Pos
        {
            get { return m_pos; }
        }

        public Quaternion Rot
        {
            get { return m_rot; }
        }

        public bool IsWorldCoord
        {
            get { return m_isWorldCoord; }
        }

        public bool IgnoreParentScale
        {
            get { return m_ignoreParentScale; }
        }

        public static EffectAttachInfo Create(GameObject effectPrefab, string effectPrefabPath)
        {
            if (effectPrefab != null)
                return new EffectAttachInfo(effectPrefab);
            if (!String.IsNullOrEmpty(effectPrefabPath))
                return new EffectAttachInfo(effectPrefabPath);
            return null;
        }

        public Vector3 WorldPos
        {
            get
            {
                // Example: the parent is at (10,0,0) with no rotation and unit scale, and m_pos is
                // (0,1,0). The getter returns (10,1,0).
                if (m_isWorldCoord || ParentTransform == null)
                    return m_pos;

                return ParentTransform.TransformPoint(m_pos);
            }
            set
            {
                // A detached effect ignores world-space writes, and the stored values stay as they
                // were.
                if (Dettach)
                    return;

                if (m_isWorldCoord || ParentTransform == null)
                {
                    m_pos = value;
                    return;
                }

                m_pos = ParentTransform.InverseTransformPoint(value);
            }
        }

        public Quaternion WorldRot
        {
            get
            {
                if (m_isWorldCoord || ParentTransform == null)
                    return m_rot;

                return ParentTransform.rotation * m_rot;
            }
            set
            {
                if (Dettach)
                    return;

                if (m_isWorldCoord || ParentTransform == null)
                {
                    m_rot = value;
                    return;
                }

                // This undoes the parent rotation so that the getter's ParentTransform.rotation *
                // m_rot gives back the assigned value.
                m_rot = Quaternion.Inverse(ParentTransform.rotation) * value;
            }
        }

        public void SetWorldCoordTransform(Vector3 pos, Quaternion rot)
        {
            m_isWorldCoord = true;
            m_pos = pos;
            m_rot = rot;
        }

        /// <summary>
        /// This overload leaves m_rot and m_ignoreParentScale unchanged.
        /// </summary>
        public void SetWorldCoordTransform(Vector3 pos)
        {
            m_isWorldCoord = true;
            m_pos = pos;
        }

        public void SetLocalCoordTransform(Vector3 pos, Quaternion rot, bool ignoreParentScale = false)
        {
            m_isWorldCoord = false;
            m_pos = pos;
            m_rot = rot;
            m_ignoreParentScale = ignoreParentScale;
        }


        /// <summary>
        /// Like the overload above, but m_rot keeps its previous value.
        /// </summary>
        public void SetLocalCoordTransform(Vector3 pos, bool ignoreParentScale = false)
        {
            m_isWorldCoord = false;
            m_pos = pos;
            m_ignoreParentScale = ignoreParentScale;
        }

        public bool IsValid
        {
            get { return EffectPrefab != null || !String.IsNullOrEmpty(EffectPrefabAssetPath); }
        }

        /// <summary>
        /// Only the path is checked, so a non-empty path makes the load asynchronous even if
        /// EffectPrefab is also set.
        /// </summary>
        public bool IsAsync
        {
            get { return !String.IsNullOrEmpty(EffectPrefabAssetPath); }
        }
    }
}
