/*
 * Prepares a creature object for play after it has been placed in the scene. InitCreature (or
 * InitVillageNpc for village NPCs) fills identity and stats, then builds managers by creature
 * type: players get real option, skill, pet and cooldown managers that share one option manager,
 * and other types get Null* managers. It then registers the creature with the repository, picks
 * NavMesh area masks from the combat type, fits HP, groggy and shield values, and starts a
 * coroutine that applies start-condition buffs. The rest of the file holds the helpers these steps
 * call, along with animation-culling locks, light quality, riding, and attack, buff and falling
 * checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine.AI;
using Assets.Script.Engine.Option;
using Assets.Script.Engine.WeaponTrail;
using Assets.Script.Logic;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Script.Engine
{
    public sealed partial class CreatureScript : NetIDScript, IMotionEffectOwner, IMotionSoundOwner, ITransform, IPathAgent, ITarget
    {
        /// <summary>
        /// Replaces the creature's skill script with a new copy of the given prefab, so only the
        /// latest prefab's button mapping and cooldown data are read by ButtonMapping and CoolTime.
        /// </summary>
        private void CreateSkillScriptInstance(CreatureSkillScript skillScriptPrefab)
        {
            // Drops the previous instance first, so repeated calls do not leave a stale reference
            // in m_skillScriptInstance.
            if (m_skillScriptInstance != null)
            {
                Destroy(m_skillScriptInstance);
                m_skillScriptInstance = null;
            }

            m_skillScriptInstance = Instantiate(skillScriptPrefab);

            // Parents the copy to the creature and resets its local transform, so it sits at the
            // creature's origin with no offset, rotation or scale and moves with it.
            m_skillScriptInstance.transform.parent = transform;
            m_skillScriptInstance.transform.localPosition = Vector3.zero;
            m_skillScriptInstance.transform.localRotation = Quaternion.identity;
            m_skillScriptInstance.transform.localScale = Vector3.one;

            // The error is logged for every creature type except VillageNPC and Statue.
            if (m_skillScriptInstance == null
                && CreatureType != CreatureType.VillageNPC && CreatureType != CreatureType.Statue)
            {
                Debug.LogError("CreatureSkillScript is null : " + name);
            }
        }

        /// <summary>
        /// Same replace, parent and reset pattern as CreateSkillScriptInstance, for the give-birth
        /// script.
        /// </summary>
        private void CreateGiveBirthScriptInstance(GiveBirthScript giveBirthScriptPrefab)
        {
            if (m_giveBirthScript != null)
            {
                Destroy(m_giveBirthScript);
                m_giveBirthScript = null;
            }

            m_giveBirthScript = Instantiate(giveBirthScriptPrefab);

            m_giveBirthScript.transform.parent = transform;
            m_giveBirthScript.transform.localPosition = Vector3.zero;
            m_giveBirthScript.transform.localRotation = Quaternion.identity;
            m_giveBirthScript.transform.localScale = Vector3.one;
        }



        /// <summary>
        /// Derives m_radius and m_height from the capsule collider, treating Y (direction 1) as the
        /// upright axis.
        /// </summary>
        private void CalcHeightAndRadius()
        {
            if (m_collider == null)
            {
                // mockup에서는 Collider가 없어 오류가 나지 않도록
                return;
            }

            // When m_useColliderRadius is false, m_radius keeps whatever value it already had and
            // only the height values change.
            if (m_useColliderRadius)
            {
                m_radius = m_collider.radius;
            }
            m_height = m_collider.height;
            // m_originalHeight always keeps the collider's raw height, even when the axes are
            // swapped below.
            m_originalHeight = m_collider.height;

            // direction == 0 : X	axis
            // direction == 1 : Y	axis
            // direction == 2 : Z	axis
            if (m_collider.direction != 1 && CreatureType != CreatureType.Statue && !m_isXAsis)
            {
                // For a capsule lying along X or Z, its length becomes the radius and its
                // thickness the height. Example: direction 2, height 4, radius 1 gives m_radius 4
                // (if m_useColliderRadius is set) and m_height 1, while m_originalHeight stays 4.
                if (m_useColliderRadius)
                {
                    m_radius = m_collider.height;
                }

                m_height = m_collider.radius;
            }
        }


        /// <summary>
        /// Each prefab is optional: a null argument keeps the current instance. The animation
        /// manager then receives whatever motion effect and sound instances exist after the swaps,
        /// old or new.
        /// </summary>
        public void ReplaceAnimatorRelatives(
            RuntimeAnimatorController animatorController,
            MotionEffectScript motionEffectPrefab,
            MotionSoundScript motionSoundPrefab,
            CreatureSkillScript skillScriptPrefab)
        {
            if (motionEffectPrefab != null)
            {
                CreateMotionEffectInstance(motionEffectPrefab);
            }
            if (motionSoundPrefab != null)
            {
                CreateMotionSoundInstance(motionSoundPrefab);
            }
            if (skillScriptPrefab != null)
            {
                CreateSkillScriptInstance(skillScriptPrefab);
            }

            m_animationManager.ReplaceAnimatorRelatives(animatorController, m_motionEffectInstance, m_motionSoundInstance);
        }

        /// <summary>
        /// Mockups get a freshly built default mapping on each read, so changes made to it are not
        /// kept. Other creatures read the mapping from the skill script instance.
        /// </summary>
        public AttackTable.ButtonMapping ButtonMapping
        {
            get
            {
                if (IsMockup)
                {
                    return new AttackTable.ButtonMapping();
                }
                return m_skillScriptInstance.m_buttonMapping;
            }
        }

        /// <summary>
        /// Like ButtonMapping, a mockup gets a new CoolTime on every read. This is why InitCreature
        /// builds the CooltimeManager only for non-mockups.
        /// </summary>
        public CoolTime CoolTime
        {
            get
            {
                if (IsMockup)
                {
                    return new CoolTime();
                }
                return m_skillScriptInstance.m_coolTime;
            }
        }

        /// <summary>
        /// Takes a handle from the lock counter and switches the animator to AlwaysAnimate while
        /// any handle is held. The caller must return the same handle through
        /// UnLockAlwaysAnimation.
        /// </summary>
        public Handle LockAlwaysAnimation()
        {
            var handle = m_alwaysAnimationLocker.Lock();
            AlwaysAnimation(m_alwaysAnimationLocker.IsLocked);
            return handle;
        }

        /// <summary>
        /// A delay of zero or less unlocks at once. A positive delay unlocks later in a coroutine.
        /// </summary>
        public void UnLockAlwaysAnimation(Handle handle, float delay = 0.0f)
        {
            if (delay <= 0.0f)
            {
                m_alwaysAnimationLocker.Unlock(handle);
                AlwaysAnimation(m_alwaysAnimationLocker.IsLocked);
                return;
            }
            // Unity cannot start a coroutine on an inactive object, so an inactive creature
            // releases the handle immediately and ignores the delay.
            if (gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                StartCoroutine(CoUnLockAlwaysAnimation(handle, delay));
            }
            else
            {
                m_alwaysAnimationLocker.Unlock(handle);
                AlwaysAnimation(m_alwaysAnimationLocker.IsLocked);
            }
        }

        /// <summary>
        /// Waits the delay, releases the handle, then recomputes the culling mode from the locks
        /// that remain. Another lock still held keeps AlwaysAnimate.
        /// </summary>
        public IEnumerator CoUnLockAlwaysAnimation(Handle handle, float delay)
        {
            yield return new WaitForSeconds(delay);

            m_alwaysAnimationLocker.Unlock(handle);
            AlwaysAnimation(m_alwaysAnimationLocker.IsLocked);
        }

        /// <summary>
        /// Looks up the Animator on each call. When not locked it uses CullUpdateTransforms, which
        /// stops the animator writing transforms while the creature is off screen.
        /// </summary>
        private void AlwaysAnimation(bool alwaysAnimation)
        {
            var animator = gameObject.GetComponent<Animator>();
            if (alwaysAnimation)
            {
                animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
            else
            {
                animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }
        }

        /// <summary>
        /// Passing true forces culling whatever locks are held. Passing false restores the mode the
        /// locks call for. Neither case touches the lock count.
        /// </summary>
        private void ForceAnimationCulling(bool culling)
        {
            if (culling)
            {
                AlwaysAnimation(false);
            }
            else
            {
                AlwaysAnimation(m_alwaysAnimationLocker.IsLocked);
            }
        }

        /// <summary>
        /// Groups every WeaponTrailEmitter on the object by its weapon bone and builds one
        /// WeaponTrailDrawer per bone. For example, two emitters on bone A and one on bone B give
        /// two drawers.
        /// </summary>
        private void CreateTrailDrawer()
        {
            var emitters = gameObject.GetComponents<WeaponTrailEmitter>();
            Dictionary<WeaponBoneType, List<WeaponTrailEmitter>> categoryByWeaponBone = new Dictionary<WeaponBoneType, List<WeaponTrailEmitter>>();

            foreach (var emitter in emitters)
            {
                var weaponBone = emitter.WeaponBone;

                List<WeaponTrailEmitter> emitterList;
                if (categoryByWeaponBone.TryGetValue(weaponBone, out emitterList) == false)
                {
                    emitterList = new List<WeaponTrailEmitter>();
                    categoryByWeaponBone.Add(weaponBone, emitterList);
                }
                emitterList.Add(emitter);
            }

            foreach (var categoryPair in categoryByWeaponBone)
            {
                var weaponTrailDrawer = new WeaponTrailDrawer(categoryPair.Value);
                // Dictionary.Add throws on a duplicate key, so m_weaponTrailDrawers must not
                // already hold a drawer for these bones when this runs.
                m_weaponTrailDrawers.Add(categoryPair.Key, weaponTrailDrawer);
            }
        }

        /// <summary>
        /// A reduced setup for VillageNPC creatures; other types return without change. The NPC
        /// counts as my team and under my control, gets Null* managers and level-zero stats, shows
        /// no HP bar, is made invincible and is put into the standing state.
        /// </summary>
        public void InitVillageNpc()
        {
            if (m_creatureType != CreatureType.VillageNPC)
            {
                return;
            }

            Name = NameTable.GetFullName(m_nameID);
            NickName = NameTable.GetNickName(m_nameID);

            CreatePostponeAlwaysAnimation();
            ResetDust();
            AttachCreatureDecal();

            IsMySelf = false;
            m_isMyTeam = true;
            IsUnderMyControl = true;

            InitNullManagers();

            m_stat.Init(this, Level.Zero, Exp.Zero);

            HasHpBar = false;

            if (m_markScript != null)
            {
                m_markScript.CreateMark();
            }


            if (m_eventScript != null)
            {
                m_eventScript.OnInit(this);
            }

            if (m_buffEventScript != null)
            {
                m_buffEventScript.OnInit(this);
            }

            SetWalkableMask();

            m_invincible = true;
            Stand();

            // The limit passes through ReviseLightQuality, so on High graphics this becomes
            // ManyPixelLight and on Low it becomes OnlyVertexLight.
            ChangeLimitLightQuality(CreatureShaderUtil.LightQuality.OnePixelLight);
        }

        /// <summary>
        /// Fills the option, item-effect, mask-condition and command-skill slots with their Null*
        /// counterparts. Non-player creatures then hold an object in each slot rather than null.
        /// </summary>
        private void InitNullManagers()
        {
            m_optionManager = new NullOptionManager();
            m_itemEffectManager = new NullItemEffectManager();
            m_hitMaskCondition = new NullMaskCondition();
            m_dealMaskCondition = new NullMaskCondition();
            m_commandSkillManager = new NullCommandSkillManager();
        }

        /// <summary>
        /// Full setup for a spawned creature. The order matters: stats before option managers,
        /// option managers before equipment, and defence options before HP is filled. The method
        /// ends by starting a coroutine, so the object must be active when it is called.
        /// </summary>
        public void InitCreature(
            CreatureInfo creatureInfo,
            bool isUnderMyControl,
            bool isMySelf,
            bool isMyTeam,
            bool addToRepository = true,
            CreatureShaderUtil.LightQuality higherLightQuality = CreatureShaderUtil.LightQuality.OnePixelLight,
            bool hasToShowDisappearEffect = true,
            bool isShowWindowCreature = false,
            bool isChild = false,
            int parentNetID = -1,
            GameObject characterLight = null,
            bool adjustPlayerItemOption = true,
            KillChildrenOption whenParentDie = KillChildrenOption.None,
            bool noPet = false)
        {
            m_creatureInfo = creatureInfo;
            CanChangeRaidTarget = true;
            IsDead = false;
            IsDeepSleep = false;

            // 이전 위치가 NavMesh 위에 있지 않을 때는 이전 위치로 옮기지 않음.
            if (IsOnValidNavMesh())
            {
                // Snaps the creature onto a valid NavMesh point and uses that point as its start
                // position. Off the mesh, the current position is kept as the start position.
                var validPosition = GetValidPosition(Position);
                Position = validPosition;
                StartPosition = validPosition;
            }
            else
            {
                StartPosition = Position;
            }

            if (IsMockup == false)
            {
                m_animationManager.Init();
            }

            if (IsMockup == false)
            {
                CrossFadeOffOnce();
            }

            // The user ID from creatureInfo is stored only for creatures not under local control.
            if (isUnderMyControl == false)
            {
                SetUserID(creatureInfo.UserID);
            }
            IsMySelf = isMySelf;
            m_isMyTeam = isMyTeam;
            IsChild = isChild;
            // The default parentNetID of -1 is wrapped as-is into m_parentNetID.
            m_parentNetID = new NetID(parentNetID);
            m_isShowWindowCreature = isShowWindowCreature;

            WhenParentDie = whenParentDie;

            IsUnderMyControl = isUnderMyControl;
            m_hasToShowDisappearEffect = hasToShowDisappearEffect;
            m_creatureType = creatureInfo.CreatureType;
            Name = creatureInfo.CreatureName;
            // NickName and RealName come from m_nameID through NameTable, not from creatureInfo,
            // while Name uses the creature name that creatureInfo carries.
            NickName = NameTable.GetNickName(m_nameID);
            RealName = NameTable.Get(m_nameID);
            m_netID = creatureInfo.NetID.RawValue;

            m_levelOptionManager = new LevelOptionManager(this);
            // Stats are set up from the info's level and experience before any option manager
            // below adds to them.
            m_stat.Init(this, creatureInfo.Level, creatureInfo.Exp);

            EquippedTitle = creatureInfo.EquippedTitle;
            RoyalRank = creatureInfo.RoyalRank;

            // 길드명, 엠블럼 정보 설정
            GuildName = creatureInfo.GuildName;
            GuildMarkInfo = creatureInfo.GuildEmblemMiniInfo;

            // Add이전에 실행되어야 하는 함수를 실행 시킴
            m_addToRepository = addToRepository;

            // A creature spawning by climbing gets no shadow decal here.
            if (m_isSpawnClimbing == false)
            {
                AttachCreatureDecal();
            }

            m_optionBuffContainer = new OptionBuffContainer(this);

            // Players get the full set of managers. Each option source below is built around the
            // one m_optionManager and refreshed from creatureInfo, so their options add up in that
            // one manager.
            if (CreatureType == CreatureType.Player)
            {
                m_optionManager = new OptionManager(this);

                if (IsMockup == false)
                {
                    m_itemEffectManager = new ItemEffectManager(this);
                }

                // With adjustPlayerItemOption false, m_itemOptionManager is not created in this
                // call.
                if (adjustPlayerItemOption)
                {
                    m_itemOptionManager = new ItemOptionManager(this);
                }

                m_skillGrownManager = new SkillGrownManager(this, m_optionManager, creatureInfo);

                m_skillMasteryManager = new SkillMasteryManager(this, m_optionManager);
                m_skillMasteryManager.Set(creatureInfo.SkillMasteryInfos, creatureInfo.CurrentSkillMastery);

                m_hitMaskCondition = new MaskCondition();
                m_dealMaskCondition = new MaskCondition();

                m_commandSkillManager = new CommandSkillManager(this);

                m_kingdomStoneOptionManager = new KingdomStoneOptionManager(m_optionManager);
                m_kingdomStoneOptionManager.Refresh(creatureInfo.KingdomStoneLevelInfos);

                m_titleOptiomManager = new TitleOptionManager(m_optionManager);
                m_titleOptiomManager.Refresh(creatureInfo.EquippedTitle);


                m_royalRankOptionManaer = new RoyalRankOptionManager(m_optionManager);
                m_royalRankOptionManaer.Refresh(creatureInfo.RoyalRank);

                m_sealedBookOptionManager = new SealedBookOptionManager(m_optionManager);
                m_sealedBookOptionManager.Refresh(creatureInfo.SealedBookInfos);

                m_petManager = new PetManager(this);

                if (IsMockup == false)
                {
                    // Skipped for mockups, whose CoolTime property returns a fresh object each
                    // time.
                    m_cooltimeManager = new CooltimeManager(this.CoolTime, Stat);
                }

                // Equipment is loaded after every option manager exists, so equipped items can
                // feed them.
                InitEquipItems(noPet);
            }
            else
            {
                // Non-player creatures get Null* managers plus a core-targeting effect manager.
                InitNullManagers();
                m_coreTargetingEffectManager = new CoreTargetingEffectManager(this);
            }

            // Only the locally owned creature, outside the show window, gets a groggy target
            // finder.
            if (isShowWindowCreature == false && IsMySelf)
            {
                GroggyTargetFinder = new GroggyTargetFinder(this);
            }

            ApplyMonsterHitRate();

            if (IsMockup == false)
            {
                // 적용되는 함수 이하의 모두에 유효함.
                ChangeLimitLightQuality(higherLightQuality);
            }

            // 적용되는 함수 이하의 모두에 유효함.
            if (IsMockup == false && m_markScript != null)
            {
                m_markScript.CreateMark();
            }

            if (addToRepository)
            {
                if (Engine.Instance.CreatureRepository == null)
                {
                    Util.EditorLogError("Target Repository is null for creature : " + name);
                }
                else
                {
                    Engine.Instance.CreatureRepository.Add(this);
                }
            }

            if (IsMockup == false)
            {
                ResetDust();
                CreatePostponeAlwaysAnimation();
            }

            // Only monster-type creatures that are not children may use monster-only areas.
            // SetWalkableMask reads this flag.
            m_monsterWayWalkable = CreatureTypeHelper.IsMonsterType(CreatureType) && !isChild;
            if (IsMockup == false)
            {
                SetWalkableMask();
            }

            if (m_eventScript != null)
            {
                m_eventScript.OnInit(this);
            }

            if (m_buffEventScript != null)
            {
                m_buffEventScript.OnInit(this);
            }

            if (Engine.Instance.CreatureRepository != null && isShowWindowCreature == false)
            {
                // If the repository's casting check says the creature should not show, it is
                // hidden with all flags at ByCasting priority. Otherwise a zero flag hides nothing
                // at that priority.
                var showCreature = Engine.Instance.CreatureRepository.CheckCasting(this);

                var flag = showCreature ? 0 : CreatureHide.All;
                Hide((CreatureHide)flag, CreatureHidePriority.ByCasting);
            }

            if (IsMockup == false)
            {
                EnableAvoidance(true);
            }

            // 킬
            m_maxDamageValue = int.MaxValue;
            if (m_killByCount > 0)
            {
                switch(m_killByCountType)
                {
                    case KillByCountType.Equal:
                        // Equal applies only when a player exists and this creature is not on my
                        // team. Example: player offence 500 and m_killByCount 3 give max HP 1500,
                        // and 1 is the lowest allowed.
                        if (Util.IsNull(Engine.Instance.Player) == false && isMyTeam == false)
                        {
                            var maxHealth = Engine.Instance.Player.Stat.TotalOffence.Int * m_killByCount;
                            Stat.TotalDefence.StackIntOverlap(0);
                            Stat.m_maxHp = Math.Max(1, maxHealth);
                        }
                        break;

                    case KillByCountType.AtLeast:
                        // AtLeast divides max HP by the count, with 1 as the lowest result.
                        // Example: 10000 HP and count 4 give m_maxDamageValue 2500.
                        m_maxDamageValue = (int)Math.Max(1, Stat.m_maxHp / (float)m_killByCount);
                        break;
                }
            }

            // 그로기
            if (m_useGroggyValue)
            {
                // Groggy capacity is a percentage of total max HP and starts at a fraction of that
                // capacity. Example: 20000 HP and 30 percent give 6000, and an initial value of
                // 0.5 gives 3000.
                long totalMaxHp = Stat.TotalMaxHp.Int;
                m_groggyMaxValue = (int)(totalMaxHp * m_maxGroggyValuePercent / 100);
                m_groggyValue = (int)(m_groggyMaxValue * m_groggyInitValue);
            }

            // 스탯추
            if (CreatureType == CreatureType.Statue &&
                m_statuePositions != null && m_statuePositions.Length != 0)
            {
                // Each statue position is snapped to the nearest valid NavMesh point once, at
                // setup.
                m_statueValidPositions = new Vector3[m_statuePositions.Length];
                for (int index = 0; index < m_statuePositions.Length; index++)
                {
                    m_statueValidPositions[index] = GetValidPosition(m_statuePositions[index].transform.position);
                }
            }

            // 이하 방어 관련 옵션 적용 후 호출 해야 함
            FillHpToMax();
            // The shield is a fraction of the HP just filled. Example: a rate of 0.2 with 5000 HP
            // gives a shield of 1000.
            m_shieldHp = new Hp((int)(m_shieldHpRate * Hp.RawValue));

            if (IsMockup == false && characterLight != null)
            {
                // The light is a separate copy, not parented here. Its height offset comes from
                // the prefab's local Y position.
                m_characterLight = Instantiate(characterLight);
                m_characterLightHeight = characterLight.transform.localPosition.y;
            }

            if (m_selfDestoryScript != null)
            {
                m_selfDestoryScript.Init(this);
            }

            if (IsMockup == false)
            {
                CreateEternalEffect();
                CreateExtraEternalEffect();
            }

            // A new set on each init clears the attackers recorded from any earlier life of this
            // object.
            ElectricShockAttacker = new HashSet<NetID>();

            // Only non-child creatures get a walking manager. In Defence they always get one. In
            // Exploration they get one only if a NavMesh point in area mask 8 lies within 0.2
            // units, the same test DisableMonsterWay uses.
            if (IsChild == false)
            {
                if (Engine.Instance.CombatType == CombatType.Defence)
                {
                    m_defenceMonsterWalkingManager = new DefenceMonsterWalkingManager(this);
                }
                else if (Engine.Instance.CombatType == CombatType.Exploration)
                {
                    // 전장 밖에 있다면 고유 AI에서 제외
                    NavMeshHit navMeshHit;
                    if (NavMesh.SamplePosition(Position, out navMeshHit, 0.2f, 8)) {
                        m_defenceMonsterWalkingManager = new DefenceMonsterWalkingManager(this);   
                    }
                }   
            }

            StartCoroutine(ApplyStartConditionBuff());
        }

        /// <summary>
        /// Applies a hit-rate start option to the five listed monster types, using each type's
        /// value from DataManager multiplied by 100; for example, 0.1 becomes 10. Other monster
        /// types and non-monsters get no option.
        /// </summary>
        private void ApplyMonsterHitRate()
        {
            if (CreatureTypeHelper.IsMonsterType(CreatureType) == false)
            {
                return;
            }

            OptionValue option = null;
            if(CreatureType == CreatureType.Monster)
            {
                option = new OptionValue(OptionType.IncHitRate_Percent, Engine.Instance.DataManager.m_monsterHitRatePercent * 100);
            }
            if(CreatureType == CreatureType.SemiBossMonster)
            {
                option = new OptionValue(OptionType.IncHitRate_Percent, Engine.Instance.DataManager.m_semiBossMonsterHitRatePercent * 100);     
            }
            if(CreatureType == CreatureType.BossMonster)
            {
                option = new OptionValue(OptionType.IncHitRate_Percent, Engine.Instance.DataManager.m_bossMonsterHitRatePercent * 100);
            }
            if(CreatureType == CreatureType.ChapterBossMonster)
            {
                option = new OptionValue(OptionType.IncHitRate_Percent, Engine.Instance.DataManager.m_chapterBossMonsterHitRatePercent * 100);
            }
            if(CreatureType == CreatureType.RaidBossMonster)
            {
                option = new OptionValue(OptionType.IncHitRate_Percent, Engine.Instance.DataManager.m_raidBossMonsterHitRatePercent * 100);
            }

            if(option != null)
            {
                OptionApply.ApplyStartOption(this, option);
            }
        }

        /// <summary>
        /// In the tutorial the local player equips nothing here. Otherwise the saved equipment is
        /// combined with low-quality team dummies.
        /// </summary>
        private void InitEquipItems(bool noPet)
        {
            if (Engine.Instance.CombatType == CombatType.Tutorial && IsMySelf)
            {
                return;
            }

            var equipItems = new List<InventoryItem>();

            // 저장된 장비정보 추가
            if (m_creatureInfo.EquipItems != null)
            {
                equipItems.AddRange(m_creatureInfo.EquipItems);
            }

            // 전투 팀에 따른 로우퀄리티 갑옷/코스튬/무기 추가
			if (IsShowWindowCreature == false && Options.GraphicQuality == GraphicQualityOption.Low)
            {
                var lowQualityItems = new List<DummyItem>();
                switch (Engine.Instance.CombatType)
                {
                    case CombatType.GuildBattle:
                    case CombatType.GuildWarFare:
                        lowQualityItems.Add(Engine.Instance.DataManager.GetGuildBattleTeamCostumeItem(IsMyTeam, ClassID));
                        lowQualityItems.Add(Engine.Instance.DataManager.GetTeamWeaponItem(ClassID));
                        break;

                    case CombatType.Defence:
                    case CombatType.FreeForAll:
                    case CombatType.EliteRaid:
                    case CombatType.Exploration:
                        lowQualityItems.Add(Engine.Instance.DataManager.GetTeamCostumeItem(ClassID));
                        lowQualityItems.Add(Engine.Instance.DataManager.GetTeamWeaponItem(ClassID));
                        break;
                }

                for (int i = 0; i < lowQualityItems.Count; i++)
                {
                    if (lowQualityItems[i] == null)
                    {
                        continue;
                    }

                    // Each dummy uses the current list count as its slot index, so dummies follow
                    // the saved items in order. Null lookups were skipped above.
                    equipItems.Add(DummyItem.GetEquipInventoryItem(equipItems.Count, lowQualityItems[i], StackItemTableID.Invalid));
                }
            }

			// The local player applies its per-class hide options and loads synchronously in the
			// show window. Other creatures always load asynchronously without those options.
			if (IsMySelf == true) {
				this.EquipItems(equipItems.ToArray(),
					IsShowWindowCreature ? LoadPolicy.SyncAsset : LoadPolicy.AsyncAsset,
					Options.GetInvisibleHelmet (ClassID),
					Options.GetInvisibleCloak (ClassID),
					Options.GetInvisibleCostumeWeapon (ClassID),
					Options.GetInvisibleCostumeArmor (ClassID),
					Options.GetInvisibleCostumeUnderwear (ClassID),
					Options.GetInvisiblePet (ClassID),
					noPet);
			} else {
				this.EquipItems (equipItems.ToArray (),
					LoadPolicy.AsyncAsset,
					noPet);
			}
        }

        /// <summary>
        /// Applies start buffs twice: once at once with the flag set, then, after 0.2 seconds, it
        /// takes the ApplyAfterStart buffs and applies again with the flag cleared.
        /// </summary>
        private IEnumerator ApplyStartConditionBuff()
        {
            m_optionBuffContainer.StartApply(true);

            // 대 플레이어 스킬 체크를 위해 Ready가 먼저 확인되어야 한다.
	        yield return new WaitForSeconds(0.2f);
	        m_optionBuffContainer.StealBuffFrom(Option.OptionBuff.ApplyCondition.ApplyAfterStart);

            m_optionBuffContainer.StartApply(false);
        }

        public void ChangeLimitLightQuality(CreatureShaderUtil.LightQuality limitLightQuality)
        {
            // The unrevised limit is stored, so RefreshLightQuality can apply it again through
            // ReviseLightQuality after the graphic option changes.
            m_limitLightQuality = limitLightQuality;

            var targetLightQuality = ReviseLightQuality(limitLightQuality);

            // gameObject가 Destroy된 상태에서는 함수 호출 방지
            if (gameObject == null)
            {
                return;
            }

            CreatureShaderUtil.ChangeLimitLightQuality(gameObject, targetLightQuality);
            if (m_equipScript != null)
            {
                m_equipScript.ChangeLimitLightQuality(targetLightQuality);
            }
        }

        public void RefreshLightQuality()
        {
            ChangeLimitLightQuality(m_limitLightQuality);
        }

        /// <summary>
        /// High graphics raise OnePixelLight to ManyPixelLight and leave other values as they are.
        /// Low graphics always give OnlyVertexLight. Any other setting returns the limit unchanged.
        /// </summary>
        private static CreatureShaderUtil.LightQuality ReviseLightQuality(CreatureShaderUtil.LightQuality limitLightQuality)
        {
            if (Engine.Instance.GraphicOption == GraphicQualityOption.High)
            {
                // OnePixel 라이팅 제거
                if (limitLightQuality == CreatureShaderUtil.LightQuality.OnePixelLight)
                {
                    limitLightQuality = CreatureShaderUtil.LightQuality.ManyPixelLight;
                }
            }
            else if (Engine.Instance.GraphicOption == GraphicQualityOption.Low)
            {
                limitLightQuality = CreatureShaderUtil.LightQuality.OnlyVertexLight;
            }

            return limitLightQuality;
        }

        public void Threaten()
        {
            m_stateManager.Threaten();
        }

        public void Advance()
        {
            m_stateManager.Advance();
        }

        /// <summary>
        /// Chooses the NavMesh area mask from the combat type, the creature type and
        /// m_monsterWayWalkable. The fixed values below are taken as given.
        /// </summary>
        public void SetWalkableMask()
        {
            if (m_navMeshAgent == null)
            {
                return;
            }

            const int onlySkyDropWalkableIn0_10 = 8;
            const int onlySkyDropWalkableIn16_20_Exploration = 64;
            // An agent whose mask is exactly 8 or 64 keeps it. Any other bit added to those
            // values, such as 16 from SetEnableFalling, stops this match.
            if (m_navMeshAgent.areaMask == onlySkyDropWalkableIn0_10 || m_navMeshAgent.areaMask == onlySkyDropWalkableIn16_20_Exploration)
            {
                return;
            }

            var combatType = Engine.Instance.CombatType;
            switch (combatType)
            {
                case CombatType.Exploration:
                {
                    switch (CreatureType)
                    {
                        // In Exploration, a player gets 32 only when it is the local player and
                        // restricted to the battle zone. Every other player gets 97.
                        case CreatureType.Player:
                            if (m_onlyExplorationBattleZoneWalkable)
                            {
                                if (IsMySelf)
                                {
                                    m_navMeshAgent.areaMask = 32;
                                }
                                else
                                {
                                    m_navMeshAgent.areaMask = 97;
                                }
                            }
                            else
                            {
                                m_navMeshAgent.areaMask = 97;
                            }
                            break;

                        default:
                            // Non-player creatures in Exploration get 40 when allowed on monster
                            // ways, otherwise 32.
                            if (m_monsterWayWalkable)
                            {
                                m_navMeshAgent.areaMask = 40;
                            }
                            else
                            {
                                m_navMeshAgent.areaMask = 32;
                            }
                            break;
                    }
                    break;
                }

                default:
                {
                    // Outside Exploration the base mask is 65, and monster-way creatures become 65
                    // | 8 = 73.
                    int areaMask = 65;
                    
                    if (m_monsterWayWalkable)//특정 몬스터만 가능한 공간
                    {
                        areaMask |= 8;
                    }
                    
                    m_navMeshAgent.areaMask = areaMask;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the flag, then recomputes the mask at once so the agent's area mask follows it.
        /// </summary>
        public void SetEnableOnlyExplorationBattleZone(bool enable)
        {
            m_onlyExplorationBattleZoneWalkable = enable;
            SetWalkableMask();
        }

        /// <summary>
        /// 타이틀 이펙트, 닉네임 설정
        /// </summary>
        public void SetEquippedTitle(int equippedTitle)
        {
            m_markScript.SetEquippedTitle(equippedTitle);
        }

        /// <summary>
        /// 직급(왕실 계급) 설정
        /// </summary>
        public void SetRoyalRankIcon(int royalRank)
        {
            m_markScript.SetRoyalRankIcon(royalRank);
        }

        public void SetReagueRank(int reagueRank)
        {
        }

        /// <summary>
        /// Turns monster-way walking off only when no area-8 point lies within 0.2 units of the
        /// creature. It returns the resulting flag: true means the creature stays allowed there
        /// because it is standing on such an area.
        /// </summary>
        public bool DisableMonsterWay()
        {
            if (m_monsterWayWalkable == false)
            {
                // 이미 이동 불가 능력 없다면 처리 하지 않음
                return false; 
            }

            NavMeshHit navMeshHit;
            if (NavMesh.SamplePosition(Position, out navMeshHit, 0.2f, 8) == false)
            {
                m_monsterWayWalkable = false;
                SetWalkableMask();
            }

            return m_monsterWayWalkable;
        }

        public void EnableMonsterWay()
        {
            m_monsterWayWalkable = true;
            SetWalkableMask();
        }

        /// <summary>
        /// m_ridable is set before the state manager is told. Unride does the reverse and clears it
        /// after the state manager call.
        /// </summary>
        public void Ride(CreatureScript ridable)
        {
            m_ridable = ridable;
            m_stateManager.Ride(ridable);
        }

        public void Unride()
        {
            m_stateManager.Unride();
            m_ridable = null;
        }

        /// <summary>
        /// Does nothing when the creature has no ridable script. Otherwise it notifies that script
        /// and the state manager, then records the rider state and rider.
        /// </summary>
        public void OnRiderOnOff(bool isRiderOn, CreatureScript rider)
        {
            if (m_ridableScript == null)
            {
                return;
            }

            if (isRiderOn)
            {
                m_ridableScript.OnPlayerGotRidden();
                m_stateManager.RidableGetOn();
                // 탑승진행중 이동데이터를 받게 되면 AI에 이동 명령을 할 수 있다.
                // 이 경우 탑승 코루틴 이동과 이동데이터를 통한 이동이 동시에 실행되어 위치이동이 이상하게 (왜곡)될 수 있으므로 이동데이터를 통한
                // AI 이동 명령을 비활성화한다. (탑승이 종료되면 다시 활성화한다.)
                if (m_ai != null)
                {
                    m_ai.Paused = true;
                }
            }
            else
            {
                m_ridableScript.OnPlayerGotUnridden();
                m_stateManager.RidableGetOff();
                // 탑승진행중 이동데이터를 받게 되면 AI에 이동 명령을 할 수 있다.
                // 이 경우 탑승 코루틴 이동과 이동데이터를 통한 이동이 동시에 실행되어 위치이동이 이상하게 (왜곡)될 수 있으므로 이동데이터를 통한
                // AI 이동 명령을 비활성화한다. (탑승이 종료되면 다시 활성화한다.)
                if (m_ai != null)
                {
                    m_ai.Paused = false;
                }
            }

            m_ridableScript.IsRiderOn = isRiderOn;
            m_ridableScript.Rider = rider;
        }

        /// <summary>
        /// Creatures without a ridable script are never reported as ridden.
        /// </summary>
        public bool IsRiderOn
        {
            get
            {
                if (m_ridableScript == null)
                {
                    return false;
                }
                return m_ridableScript.IsRiderOn;
            }
        }

        public float GroggySkillSuccessGroundTime
        {
            get
            {
                return m_groggySkillSuccessGroundTime;
            }
        }

        /// <summary>
        /// Returns null unless a rider is currently on.
        /// </summary>
        public CreatureScript Rider
        {
            get
            {
                if (IsRiderOn)
                {
                    return m_ridableScript.Rider;
                }
                return null;
            }
        }

        /// <summary>
        /// The collider is turned off while riding and back on when riding ends.
        /// </summary>
        public bool IsRiding
        {
            get
            {
                return m_isRiding;
            }
            set
            {
                m_collider.enabled = !value;
                m_isRiding = value;
            }
        }

        /// <summary>
        /// 현재 상태가 적대 대상 판별이 가능한지 체크, UnderControl을 체크하지 않아 패킷을 받아 위치가 수정 중이어도 판별 가능하다.
        /// </summary>
        public bool IsAttackable(CreatureScript creature)
        {
            if (Util.IsNull(creature))
            {
                return false;
            }

            if (creature.ExcludeToBeTarget)
            {
                return false;
            }

            // 자기자신 제외
            if (NetID == creature.NetID)
            {
                return false;
            }

            // Creatures in different exploration zones never count as attackable.
            if (ExplorationZoneID != creature.ExplorationZoneID)
            {
                return false;
            }
            
            // 낙하 상태 제외, 낙하 판단은 AI와 네트워크 동기화 중복으로 체크되므로 CreatureState에 따로 두지 않음
            if (creature.IsFalling)
            {
                return false;
            }

            // 사망 상태 제외
            if (creature.IsDead)
            {
                return false;
            }

            // 절벽 오르기 (spawn climbing) 상태 제외
            if (creature.CurrentStateType == CreatureStateType.ClimbingSpawn)
            {
                return false;
            }

            if (creature.CurrentStateType == CreatureStateType.Sticked)
            {
                return false;
            }

            // 처음 나타나면서 아주 잠깐 무적 상태에서는 공격되지 않도록, 지면에 닫는 시간 동안만 무적 상태인 상황으로 체크
            if (creature.CurrentStateType == CreatureStateType.Spawn && creature.IsInvincible)
            {
                return false;
            }

            // 허공 공격 무시
            if (creature.CurrentStateType == CreatureStateType.InTheAir && creature.CreatureType == CreatureType.Monster)
            {
                return false;
            }

            // After all state exclusions pass, the answer comes from IsEnemy.
            return IsEnemy(creature);
        }

        /// <summary>
        /// 현재 상태가 적대 대상 외의 버프를 판별할 수 있는지 체크
        /// </summary>
        /// <param name="isDebuff">디버프 대상인지 여부</param>
        public bool CanApplyBuff(bool isDebuff)
        {
            // 낙하 상태 제외, 낙하 판단은 AI와 네트워크 동기화 중복으로 체크되므로 CreatureState에 따로 두지 않음
            if (IsFalling)
            {
                return false;
            }

            // 사망 상태 제외
            if (IsDead)
            {
                return false;
            }

            // 절벽 오르기 (spawn climbing) 상태 제외
            if (CurrentStateType == CreatureStateType.ClimbingSpawn)
            {
                return false;
            }

            if (CurrentStateType == CreatureStateType.Sticked)
            {
                return false;
            }

            // 처음 나타나면서 아주 잠깐 무적 상태에서는 굳지 않도록, 지면에 닫는 시간 동안만 무적 상태인 상황으로 체크
            if (CurrentStateType == CreatureStateType.Spawn && isDebuff && IsInvincible)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 낙하 상태를 체크
        /// </summary>
        /// <returns>낙하 여부</returns>
        public bool CheckFalling()
        {
            // Only creatures under local control ever report falling.
            if (IsUnderMyControl == false)
            {
                return false;
            }

            NavMeshHit navMeshHit;
            // True when the nearest NavMesh point within 0.2 units has area mask exactly 16, the
            // same bit SetEnableFalling adds.
            if (NavMesh.SamplePosition(Position, out navMeshHit, 0.2f, NavMesh.AllAreas) && navMeshHit.mask == 16)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 낙하 여부에 따른 이동 가능 상태 설정
        /// 낙하 가능 지역에 있는 경우 낙하 시키지 않기 위해서 model에서 설정, partner에서는 설정하면 안 됨
        /// </summary>
        /// <param name="fallingEnabled">이동 가능 상태 (낙하 여부)</param>
        public void SetEnableFalling(bool fallingEnabled)
        {
            if (m_navMeshAgent == null)
            {
                return;
            }

            // Enabling adds bit 16 to the current mask. Disabling rebuilds the whole mask through
            // SetWalkableMask instead of clearing only that bit.
            if (fallingEnabled)
            {
                m_navMeshAgent.areaMask |= 16;
            }
            else
            {
                SetWalkableMask();
            }
        }

        public void SetUserID(UserID userID)
        {
            UserID = userID;
        }

        public void SetUserName(string userName)
        {
            UserName = userName;
        }

        public void SetGuildName(string guildName)
        {
            GuildName = guildName;
        }

        public void SetGuildMarkInfo(GuildEmblemMiniInfo markInfo)
        {
            GuildMarkInfo = markInfo;
        }

        /// <summary>
        /// Attaches a shadow decal once, or never when m_noShadow is set. The creature's own prefab
        /// comes first, then the ally decal for my team, the enemy decal in network play, and the
        /// plain shadow otherwise.
        /// </summary>
        public void AttachCreatureDecal()
        {
            if (m_decalScript != null)
            {
                return;
            }

            if (m_noShadow)
            {
                return;
            }

            GameObject decal;
            if (m_shadowDecalPrefab != null)
            {
                decal = GameObjectPool.Instantiate(m_shadowDecalPrefab, Position, transform.rotation, true);
            }
            else if (IsMyTeam)
            {
                decal = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_allieDecal, Position, transform.rotation, true);
            }
            else if (CombatTypeHelper.IsNetworkPlay(Engine.Instance.CombatType))
            {
                decal = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_enemyDecal, Position, transform.rotation, true);
            }
            else
            {
                decal = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_shadowDecal, Position, transform.rotation, true);
            }

            // Every decal prefab must carry a CreatureDecalScript, or an exception is thrown here
            // after the object is taken from the pool.
            m_decalScript = decal.GetComponent<CreatureDecalScript>();
            if (m_decalScript == null)
            {
                throw new Exception("DecalScript Not exist");
            }

            m_decalScript.Initialize(this);
        }

        /// <summary>
        /// A null argument is ignored, so this cannot clear the script. It must be called before
        /// InitCreature or InitVillageNpc for the script's OnInit to run.
        /// </summary>
        public void SetCreatureEventScript(CreatureEventScript creatureEventScript)
        {
            if (creatureEventScript == null)
            {
                return;
            }

            m_eventScript = creatureEventScript;
        }
    }
}
