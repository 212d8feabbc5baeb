/*
 * Spawns effects for one owner transform and keeps the asynchronous loads that are still pending.
 * AttachEffect first drops effects that should be hidden during exploration, and effects with
 * nothing to spawn, returning a NullEffectHandle for them. It then either instantiates the effect
 * at once and wraps it in an EffectHandle, or queues an AsyncEffectHandle. Update must be called
 * repeatedly: it polls each queued handle, passing AttachEffectInstance as the callback, and
 * removes a handle once it reports completion. Dispose destroys the handles still queued.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
    public class EffectAttacher
    {
        private readonly Transform m_owner;
        private readonly CreatureType m_ownerCreatureType;

        /// <summary>
        /// Holds async handles whose load has not finished yet. Update and Dispose remove them.
        /// </summary>
        private readonly List<AsyncEffectHandle> m_asyncHandles = new List<AsyncEffectHandle>();

        public EffectAttacher(Transform owner, CreatureType ownerCreatureType = CreatureType.CrashObject)
        {
            m_owner = owner;
            m_ownerCreatureType = ownerCreatureType;
        }

        public void Dispose()
        {
            for (var i = 0; i < m_asyncHandles.Count; i++)
                m_asyncHandles[i].Destroy(false);
            m_asyncHandles.Clear();
        }

        private bool IsRelationOfMyPlayer(EffectAttachInfo info)
        {
            // With no local player there is nothing to compare against, so every effect counts as
            // related and is not hidden.
            if (Util.IsNull(Engine.Instance.Player))
                return true;

            if (Engine.Instance.Player.IsMyTransform(m_owner))
                return true;

            // The roots are compared, so a parent or other transform anywhere in the player's
            // hierarchy counts as the player's.
            if (info.ParentTransform != null && Engine.Instance.Player.IsMyTransform(info.ParentTransform.root))
                return true;

            if (info.OtherTransform != null && Engine.Instance.Player.IsMyTransform(info.OtherTransform.root))
                return true;

            return false;
        }

        private bool DontAvoidExplorationForCreature
        {
            get
            {
                // Boss effects are always kept. Monster effects are kept unless graphic quality is
                // Low.
                if (CreatureTypeHelper.IsBoss(m_ownerCreatureType))
                    return true;

                if (CreatureTypeHelper.IsMonsterType(m_ownerCreatureType) &&
                    Options.GraphicQuality != GraphicQualityOption.Low)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true when the effect should be skipped. That happens only in Exploration combat,
        /// for owners not exempted above, when the info does not opt out and the effect is
        /// unrelated to the local player.
        /// </summary>
        private bool AvoidEffectForExploration(EffectAttachInfo info)
        {
            if (Engine.Instance.CombatType != CombatType.Exploration)
                return false;

            if (DontAvoidExplorationForCreature)
                return false;

            if (info.DontAvoidExploration)
                return false;

            return !IsRelationOfMyPlayer(info);
        }

        public void Update()
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // handle into slot i.
            for (var i = 0; i < m_asyncHandles.Count; )
            {
                var asyncHandle = m_asyncHandles[i];

                if (asyncHandle.UpdateAsyncLoad(AttachEffectInstance))
                {
                    m_asyncHandles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        public IEffectHandle AttachEffect(EffectAttachInfo info)
        {
            // Skipped effects still return a non-null handle, so callers can use the result
            // without checking.
            if (AvoidEffectForExploration(info))
                return new NullEffectHandle();

            if (!info.IsValid)
                return new NullEffectHandle();

            if (info.IsAsync)
            {
                var asyncHandle = new AsyncEffectHandle(info);
                m_asyncHandles.Add(asyncHandle);
                return asyncHandle;
            }
            else
            {
                var effectInstance = AttachEffectInstance(info.EffectPrefab, info);
                if (effectInstance == null)
                    return new NullEffectHandle();

                return new EffectHandle(effectInstance);
            }
        }

        /// <summary>
        /// Instantiates the prefab at info.Pos and info.Rot. Attach then treats the instance's
        /// transform values as local to the parent or bone, or as world values. The layer is
        /// matched to the parent transform, not to the bone. Link scripts are initialised last,
        /// with the owner and info.OtherTransform.
        /// </summary>
        private GameObject AttachEffectInstance(GameObject prefab, EffectAttachInfo info)
        {
            // 이펙트 인스턴스 만들기
            var effectInstance = GameObjectPool.Instantiate(prefab, info.Pos, info.Rot, info.Important);
            if (effectInstance == null)
                return null;

            // Effect 가 붙는 Parent Transform 에 따라 Layer 설정
            var parentTransform = GetParentTransform(info);
            if (effectInstance.layer != parentTransform.gameObject.layer)
                Util.ChangeLayers(effectInstance, parentTransform.gameObject.layer);

            // 이펙트 어태치 
            Attach(effectInstance.transform, parentTransform, info.AttachBoneName, info.IsWorldCoord, info.Dettach, info.IgnoreParentScale);

            // 이펙트 인스턴스에 EffectLinkScript 붙은거 초기화
            ApplyLinkedEffectScripts(effectInstance, info.OtherTransform);

            return effectInstance;
        }

        private Transform GetParentTransform(EffectAttachInfo info)
        {
            if (info.ParentTransform != null)
                return info.ParentTransform;
            return m_owner;
        }

        private void ApplyLinkedEffectScripts(GameObject effectInstance, Transform otherTransform)
        {
            var scripts = effectInstance.GetComponentsInChildren<AbstractEffectLinkScript>();
            foreach (var script in scripts)
                script.Link(m_owner, otherTransform);
        }

        /// <summary>
        /// Captures the transform values the instance has right after instantiation. With dettach,
        /// the instance is never parented. Local coordinates are converted to world through the
        /// bone, and scale is multiplied per axis by the bone's lossyScale; for example, a
        /// lossyScale of (2,2,2) with a local scale of (1,1,1) gives (2,2,2). World coordinates are
        /// left untouched. Without dettach, the instance is parented to the bone. Because Unity's
        /// parent setter keeps the world pose, the captured local values are reassigned for local
        /// coordinates. Scale is not reassigned when ignoreParentScale is set.
        /// </summary>
        private static void Attach(Transform targetTransform, Transform parentTrasnform, string boneName, bool isWorldCoord,
            bool dettach, bool ignoreParentScale)
        {
            var localPos = targetTransform.localPosition;
            var localRot = targetTransform.localRotation;
            var localScale = targetTransform.localScale;
            parentTrasnform = GetParentTransformWithBone(parentTrasnform, boneName);

            if (dettach)
            {
                if (isWorldCoord == false)
                {
                    targetTransform.position = parentTrasnform.transform.TransformPoint(localPos);
                    targetTransform.rotation = parentTrasnform.transform.rotation * localRot;
                    if (ignoreParentScale == false)
                        targetTransform.localScale = new Vector3(
                            parentTrasnform.transform.lossyScale.x * localScale.x,
                            parentTrasnform.transform.lossyScale.y * localScale.y,
                            parentTrasnform.transform.lossyScale.z * localScale.z);
                }
            }
            else
            {
                targetTransform.parent = parentTrasnform;
                if (isWorldCoord == false)
                {
                    targetTransform.localPosition = localPos;
                    targetTransform.localRotation = localRot;
                    if (ignoreParentScale == false)
                        targetTransform.localScale = localScale;
                }
            }
        }

        /// <summary>
        /// Falls back to the given parent when the bone name is empty or when Util.FindTransform
        /// finds nothing, so a missing bone never leaves the effect without a parent.
        /// </summary>
        private static Transform GetParentTransformWithBone(Transform parentTrasnform, string boneName)
        {
            if (string.IsNullOrEmpty(boneName))
                return parentTrasnform;

            var findTransform = Util.FindTransform(parentTrasnform, boneName);
            if (findTransform == null)
                return parentTrasnform;
            return findTransform;
        }
    }
}
