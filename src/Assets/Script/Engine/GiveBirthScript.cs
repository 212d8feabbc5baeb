/*
 * Spawns child creatures from an owner creature, with each child described by a GiveBirthInfo
 * entry. Spawns come either from this component's own list or from the engine's active support
 * skill set. A spawn request starts a coroutine per entry. It waits the entry's delay, stops if
 * the owner is dead or too many live children exist, then builds and initializes the child. The
 * stat bonuses are applied after that. SetOwner must run first because the child list it creates
 * is used by the count check and OnDead. Pooled children go through GameObjectPool, whose pool for
 * each prefab is warmed in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
    [System.Serializable]
    public class GiveBirthInfo
    {
        public GameObject m_child; // 소환되는 펫
        public string m_boneLocation; // 몬스터 본의 위치에서 생성되게 함.
        public float m_delay; // 첫 소환 딜레이
        public Vector3 m_locationOffset; // 소환 위치 오프셋
        /// <summary>
        /// Added to the owner's Y rotation when the child spawns.
        /// </summary>
        public float m_rotationDelta;
        /// <summary>
        /// Uses GameObjectPool for this child instead of a plain Instantiate.
        /// </summary>
        public bool m_usePooling = false;
        /// <summary>
        /// Leaves the child initialized but skips its Spawn call.
        /// </summary>
        public bool m_doNotSpawn = false;
        /// <summary>
        /// Handed to the child's InitCreature.
        /// </summary>
        public KillChildrenOption m_killChildrenOption = KillChildrenOption.None;
    }

    /// <summary>
    /// 몬스터가 펫을 소환하게 함.
    /// 예)구울(좀비) 클래스가 파괴되면 구울-> 계승자 여러명으로 변신
    /// </summary>
    public class GiveBirthScript : MonoBehaviour {
        public GiveBirthInfo[] m_infos; // 생성되는 펫
        public int m_maxConcurrentCount = 10; // 최대 몇 개가 생성되야 하는지?
        private CreatureScript m_creature;
        /// <summary>
        /// Created by SetOwner; null until then.
        /// </summary>
        private List<CreatureScript> m_children;

        /// <summary>
        /// For each pooled entry, rents one instance far away with its nav agent off and returns it
        /// at once. The pool for that prefab then already holds an unused instance before the first
        /// real spawn.
        /// </summary>
        private void Awake()
        {
            for (int i = 0; i < m_infos.Length; ++i)
            {
                GiveBirthInfo info = m_infos[i];
                if (info.m_usePooling)
                {
                    GameObject tmp = GameObjectPool.Instantiate(info.m_child, new Vector3(10000f, 0f, 0f), Quaternion.identity, true);
                    CreatureScript tmpCrScript = tmp.GetComponent<CreatureScript>();
                    tmpCrScript.SetEnableNavMeshAgent(false);
                    GameObjectPool.Destroy(tmp, true, true);
                }
            }
        }

        /// <summary>
        /// Replaces the child list with an empty one, so children recorded before this call are no
        /// longer counted or handled in OnDead.
        /// </summary>
        public void SetOwner(CreatureScript owner)
        {
            m_creature = owner;
            m_children = new List<CreatureScript>();
        }

        /// <summary>
        /// Spawns every entry of the engine's active support set, each after its own delay. It runs
        /// only on the client that controls the owner and does nothing when no set is active.
        /// </summary>
        public void SupportGiveBirth(
            bool overrideLocation = false,
            Vector3 overridePos = new Vector3(),
            Quaternion overrideRot = new Quaternion(),
            int incOffenceManPercent = 0,
            int incDefenceManPercent = 0,
            int incMaxHpManPercent = 0,
            int incAttackSpeedManPercent = 0
            )
        {
            GiveBirthInfo[] infos = GetInfos(true);
            if (infos == null || infos.Length == 0)
                return;

            if (m_creature.IsUnderMyControl)
            {
                for (int i = 0; i < infos.Length; ++i)
                {
                    GiveBirthInfo info = infos[i];
                    StartCoroutine(GiveBirth(i, isSupportSkill: true, delay: info.m_delay,
                           overrideLocation: overrideLocation, overridePos: overridePos, overrideRot: overrideRot,
                           additiveOffenceManPercent: incOffenceManPercent,
                           additiveDefenceManPercent: incDefenceManPercent,
                           additiveMaxHpManPercent: incMaxHpManPercent,
                           additiveAttackSpeedManPercent: incAttackSpeedManPercent
                           ));
                }
            }
        }

        /// <summary>
        /// Spawns the given entries of this component's list. It runs on the controlling client or
        /// when syncing to the village server, and skips out-of-range indices after logging.
        /// </summary>
        public void GiveBirth(
            int[] indices,
            bool overrideLocation = false,
            Vector3 overridePos = new Vector3(),
            Quaternion overrideRot = new Quaternion(),
            int incOffenceManPercent = 0,
            int incDefenceManPercent = 0,
            int incMaxHpManPercent = 0,
            int incAttackSpeedManPercent = 0
            )
        {
            if (m_creature.IsUnderMyControl || Engine.Instance.HasToSync == SyncTo.VillageServer)
            {
                foreach (var index in indices)
                {
                    if (!CheckIndex(index, isSupportSkill: false))
                        continue;

                    GiveBirthInfo info = GetInfos(false)[index];
                    StartCoroutine(GiveBirth(index, isSupportSkill: false, delay: info.m_delay,
                        overrideLocation: overrideLocation, overridePos: overridePos, overrideRot: overrideRot,
                        additiveOffenceManPercent: incOffenceManPercent,
                        additiveDefenceManPercent: incDefenceManPercent,
                        additiveMaxHpManPercent: incMaxHpManPercent,
                        additiveAttackSpeedManPercent: incAttackSpeedManPercent
                        ));
                }
            }
        }

        /// <summary>
        /// Prunes destroyed and dead children only when the list is full. Example: limit 10 with 3
        /// dead of 10 leaves 7, so the spawn goes ahead.
        /// </summary>
        private bool CheckMaxConcurrentCount()
        {
            if (m_children.Count < m_maxConcurrentCount)
                return true;

            var validList = new List<CreatureScript>();
            foreach (var child in m_children)
            {
                if (Util.IsNull(child))
                    continue;

                if (child.IsDead)
                    continue;

                validList.Add(child);
            }
            m_children.Clear();
            m_children = validList;

            if (m_children.Count < m_maxConcurrentCount)
                return true;

            return false;
        }

        /// <summary>
        /// Returning early after the delay drops the spawn entirely; nothing retries it.
        /// </summary>
        private IEnumerator GiveBirth(
            int index,
            bool isSupportSkill,
            float delay,
            bool overrideLocation,
            Vector3 overridePos,
            Quaternion overrideRot,
            int additiveOffenceManPercent,
            int additiveDefenceManPercent,
            int additiveMaxHpManPercent,
            int additiveAttackSpeedManPercent
            )
        {
            yield return new WaitForSeconds(delay); // 예) 페어리의 컨버트 스킬은 소환이 2초 지연됨
            if (m_creature.IsDead)
                yield break;

            if (!CheckMaxConcurrentCount())
                yield break;

            NetID childNetID = NetID.Invalid;
            // Under village-server sync the child keeps NetID.Invalid, which InitCreature receives
            // as a false network flag.
            if (Engine.Instance.HasToSync != SyncTo.VillageServer)
                childNetID = new NetID(Engine.Instance.GetDynamicCreatureNetID());

            var creature = GiveBirth(
                childNetID, index, isSupportSkill,
                overrideLocation, overridePos, overrideRot);

            if (creature != null)
            {
                if (additiveOffenceManPercent != 0)
                    creature.Stat.TotalOffence.AddManPercent(additiveOffenceManPercent);
                if (additiveDefenceManPercent != 0)
                    creature.Stat.TotalDefence.AddManPercent(additiveDefenceManPercent);
                // HP is refilled after raising max HP so the child does not start below its new
                // maximum.
                if (additiveMaxHpManPercent != 0)
                {
                    creature.Stat.TotalMaxHp.AddManPercent(additiveMaxHpManPercent);
                    creature.FillHpToMax();
                }
                if (additiveAttackSpeedManPercent != 0)
                    creature.Stat.AttackSpeed.AddManPercent(additiveAttackSpeedManPercent);
            }
        }

        /// <summary>
        /// Places, creates and initializes one child, reports it to the game server when syncing
        /// there, and spawns it unless the entry says otherwise. It returns null only for a bad
        /// index.
        /// </summary>
        public CreatureScript GiveBirth(NetID netID, int index, bool isSupportSkill, bool overrideLocation = false, Vector3 overridePos = new Vector3(), Quaternion overrideRot = new Quaternion())
        {
            if (!CheckIndex(index, isSupportSkill))
                return null;

            GiveBirthInfo info = GetInfos(isSupportSkill)[index];

            Vector3 pos;
            Quaternion rot;
            // Without an override, the owner's position and rotation are used, replaced by the
            // named bone's when that bone is found.
            if (overrideLocation)
            {
                pos = overridePos;
                rot = overrideRot;
            }
            else
            {
                pos = m_creature.Position;
                rot = m_creature.transform.rotation;
                if (!string.IsNullOrEmpty(info.m_boneLocation))
                {
                    Transform boneTransform = m_creature.GetBone(info.m_boneLocation);
                    if (boneTransform != null)
                    {
                        pos = boneTransform.position;
                        rot = boneTransform.rotation;
                    }
                }
            }          

            GameObject newCrObject;
            if (info.m_usePooling)
                newCrObject = GameObjectPool.Instantiate(info.m_child, pos, rot);
            else
                newCrObject = (GameObject)Instantiate(info.m_child, pos, rot);

            CreatureScript newCreature = newCrObject.GetComponent<CreatureScript>();
            newCreature.SetEnableNavMeshAgent(true);
            if (newCreature.m_isSpawnClimbing)
                Util.PresetBeforeClimbingSpawn(newCreature);

            var newCreatureInfo = new CreatureInfo(
                newCreature.CreatureType, string.Empty, newCreature.Name, newCreature.ClassID, netID,
                newCreature.Stat.m_maxHp, m_creature.Stat.Level, Exp.Zero, null, new SkillGrownID[] { });

            if (info.m_usePooling)
                newCreature.Validate(10000, true);
            // The child's level comes from the owner, and its team matches the owner's.
            newCreature.InitCreature(newCreatureInfo,
                m_creature.IsUnderMyControl || Engine.Instance.HasToSync == SyncTo.VillageServer,
                false, m_creature.IsMyTeam, netID != NetID.Invalid,
                CreatureShaderUtil.LightQuality.OnePixelLight, false, false, true,
                m_creature.NetID.RawValue, null, true,
                info.m_killChildrenOption,
                false);

            // Sent after InitCreature and before InitAI.
            if (Engine.Instance.HasToSync == SyncTo.GameServer)
                m_creature.SendPacket(new GiveBirthPacket(m_creature.NetID, netID, index));

            newCreature.InitAI();

            // MultiplyVector rotates and scales the offset by this object's transform but ignores
            // its translation. The result is added to pos, so the offset also applies on top of an
            // override position.
            if (!info.m_doNotSpawn)
                newCreature.Spawn(transform.localToWorldMatrix.MultiplyVector(info.m_locationOffset) + pos, m_creature.RotationY + info.m_rotationDelta, newCreature.DealsWhenSpawn);

            // A child spawned before SetOwner is not tracked.
            if (m_children != null)
                m_children.Add(newCreature);

            return newCreature;
        }

        private bool CheckIndex(int index, bool isSupportSkill)
        {
            GiveBirthInfo[] infos = GetInfos(isSupportSkill);
            if (index < 0 || index >= infos.Length)
            {
                Util.EditorLogError(string.Format("Give Birth Index out of Range for creature:{0} NetID:{1} Index:{2} IsSupportSkill:{3}",
                    m_creature.Name, m_creature.NetID, index, isSupportSkill));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The support set is read from the engine on each call, so it reflects whichever set is
        /// active at that moment.
        /// </summary>
        private GiveBirthInfo[] GetInfos(bool isSupportSkill)
        {
            if (isSupportSkill)
            {
                var set = Engine.Instance.SupportGiveBirthRepository.ActivatedSet;
                if (set == null)
                    return null;
                return set.m_infos;
            }
            return m_infos;
        }

        /// <summary>
        /// The child's own WhenParentDie decides its fate: Die kills it, DestroyImmediately removes
        /// it, and any other value leaves it alive.
        /// </summary>
        public void OnDead()
        {
            foreach (var child in m_children)
            {
                if (Util.IsNull(child))
                    continue;
                switch (child.WhenParentDie)
                {
                    case KillChildrenOption.Die:
                        child.Die(DefeatType.None, null, true, true, true);
                        break;
                    case KillChildrenOption.DestroyImmediately:
                        child.DestroyNow(true);
                        break;
                }
            }
        }
    }
}
