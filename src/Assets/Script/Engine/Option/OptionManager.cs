/*
 * Keeps a creature's options in OptionGroupInstance buckets keyed by OptionGroup and decides which
 * buckets are running. Add resolves a table id, drops options not meant for the current combat and
 * scene type, lets the table override the group, creates the bucket on first use and tells it
 * whether to start at once. Start switches the running group: it ends the previous one, then
 * starts hit and deal masks for None, the new group and its general group, and starts those option
 * buckets. End undoes the same set, and GetGeneralOptionGroup links numbered groups such as Skill3
 * to their general group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine.Option
{
    public class OptionManager : IOptionManager
    {
        private readonly CreatureScript m_creature;
        /// <summary>
        /// There is one instance per group, created lazily in Add. The None entry is added in the
        /// constructor, so HideEffect and the None mask calls find it from the start.
        /// </summary>
        private readonly Dictionary<OptionGroup, OptionGroupInstance> m_optionInstanceGroups;
        /// <summary>
        /// Holds the group Start last switched to. End resets it to None, and StartWhenCreate
        /// compares each new option's group against it.
        /// </summary>
        private OptionGroup m_startedOptionGroup;

        public OptionManager(CreatureScript creature)
        {
            m_creature = creature;
            m_optionInstanceGroups = new Dictionary<OptionGroup, OptionGroupInstance>();
            m_optionInstanceGroups.Add(OptionGroup.None, new OptionGroupInstance(m_creature));
        }

        public void HideEffect(bool hide)
        {
            // This reaches every bucket, including groups that are not currently started.
            foreach (OptionGroupInstance groupInstance in m_optionInstanceGroups.Values)
            {
                groupInstance.HideEffect(hide);
            }
        }

        public IOptionHandle Add(OptionGroup optionGroup, OptionTableID optionTableID)
        {
            // An invalid id, a missing table entry and a game type the option does not apply to
            // each return a NullOptionHandle rather than null.
            if (optionTableID == OptionTableID.Invalid)
            {
                return new NullOptionHandle();
            }

            OptionTableInfo optionInfo = OptionTable.GetInfo(optionTableID);
            if (optionInfo == null)
            {
                return new NullOptionHandle();
            }

            if (!optionInfo.IsApplyGameType(Engine.Instance.CombatType, Engine.Instance.SceneLogicType))
            {
                // 적용 대상의 게임 컨텐츠가 아님.
                return new NullOptionHandle();
            }

            // A group set in the table takes precedence over the caller's. An option overridden to
            // Guard but passed in as Skill1 is stored and started under Guard.
            if (optionInfo.OptionGroupOverride != OptionGroup.None)
            {
                optionGroup = optionInfo.OptionGroupOverride;
            }

            // This is computed after the override so the decision uses the group the option is
            // actually stored in.
            bool startWhenCreate = StartWhenCreate(optionGroup);

            OptionGroupInstance optionGroupInstance;
            if (!m_optionInstanceGroups.TryGetValue(optionGroup, out optionGroupInstance))
            {
                optionGroupInstance = new OptionGroupInstance(m_creature);
                m_optionInstanceGroups.Add(optionGroup, optionGroupInstance);
            }

            return optionGroupInstance.Add(optionInfo, startWhenCreate);
        }

        /// <summary>
        /// Options added to the running phase's group, its general group or None start right away.
        /// Any other group waits until Start is called for its phase.
        /// </summary>
        private bool StartWhenCreate(OptionGroup optionGroup)
        {
            // GetGeneralOptionGroup returns null for groups with no general group. Comparing an
            // enum with a null nullable is false, so that term then adds nothing.
            return (optionGroup == m_startedOptionGroup)
                || (optionGroup == GetGeneralOptionGroup(m_startedOptionGroup))
                || (optionGroup == OptionGroup.None);
        }

        public void Start(OptionGroup optionGroup)
        {
            // End runs first, while m_startedOptionGroup still holds the old group. That way the
            // old group's masks and options are ended before the field is overwritten.
            End();

            m_startedOptionGroup = optionGroup;

            // None's masks are restarted on every Start, even Start(None), but None's options are
            // not started here because they start when created.
            StartHitAndDealMasks(OptionGroup.None);

            if (m_startedOptionGroup != OptionGroup.None)
            {
                StartHitAndDealMasks(m_startedOptionGroup);

                // Starting Skill4, for example, starts the Skill4 bucket and then the general
                // Skill bucket, each only if it exists.
                StartOptionGroup(m_startedOptionGroup);
            }
        }

        public void End()
        {
            // None's masks are ended unconditionally, matching Start, which starts them every
            // time.
            EndHitAndDealMasks(OptionGroup.None);

            if (m_startedOptionGroup == OptionGroup.None)
            {
                return;
            }

            EndHitAndDealMasks(m_startedOptionGroup);

            EndOptionGroup();

            // This is cleared last because EndOptionGroup reads the field to find which buckets to
            // end.
            m_startedOptionGroup = OptionGroup.None;
        }

        private void StartOptionGroup(OptionGroup optionGroup)
        {
            StartOptionGroupOnce(optionGroup);

            OptionGroup? generalOptionGroup = GetGeneralOptionGroup(optionGroup);
            if (generalOptionGroup.HasValue)
            {
                StartOptionGroupOnce(generalOptionGroup.Value);
            }
        }

        private void StartOptionGroupOnce(OptionGroup optionGroup)
        {
            OptionGroupInstance groupInstance;
            // A group with nothing added yet has no bucket, so starting it does nothing.
            if (m_optionInstanceGroups.TryGetValue(optionGroup, out groupInstance))
            {
                groupInstance.Start();
            }
        }

        private void EndOptionGroup()
        {
            EndOptionGroupOnce(m_startedOptionGroup);

            OptionGroup? generalOptionGroup = GetGeneralOptionGroup(m_startedOptionGroup);
            if (generalOptionGroup.HasValue)
            {
                EndOptionGroupOnce(generalOptionGroup.Value);
            }
        }

        private void EndOptionGroupOnce(OptionGroup optionGroup)
        {
            OptionGroupInstance groupInstance;
            if (m_optionInstanceGroups.TryGetValue(optionGroup, out groupInstance))
            {
                groupInstance.End();
            }
        }

        private void StartHitAndDealMasks(OptionGroup optionGroup)
        {
            StartHitAndDealMasksOnce(optionGroup);

            OptionGroup? generalOptionGroup = GetGeneralOptionGroup(optionGroup);
            if (generalOptionGroup.HasValue)
            {
                StartHitAndDealMasksOnce(generalOptionGroup.Value);
            }
        }

        private void StartHitAndDealMasksOnce(OptionGroup optionGroup)
        {
            OptionGroupInstance groupInstance;
            if (m_optionInstanceGroups.TryGetValue(optionGroup, out groupInstance))
            {
                groupInstance.StartHitAndDealMasks();
            }
        }

        private void EndHitAndDealMasks(OptionGroup optionGroup)
        {
            EndHitAndDealMasksOnce(optionGroup);

            OptionGroup? generalOptionGroup = GetGeneralOptionGroup(optionGroup);
            if (generalOptionGroup.HasValue)
            {
                EndHitAndDealMasksOnce(generalOptionGroup.Value);
            }
        }

        private void EndHitAndDealMasksOnce(OptionGroup optionGroup)
        {
            OptionGroupInstance groupInstance;
            if (m_optionInstanceGroups.TryGetValue(optionGroup, out groupInstance))
            {
                groupInstance.EndHitAndDealMasks();
            }
        }

        /// <summary>
        /// Maps numbered groups to their general group and returns null for all others, including
        /// None and the general groups themselves. The pairing is therefore only one level deep.
        /// </summary>
        private OptionGroup? GetGeneralOptionGroup(OptionGroup optionGroup)
        {
            switch (optionGroup)
            {
                case OptionGroup.Skill1:
                case OptionGroup.Skill2:
                case OptionGroup.Skill3:
                case OptionGroup.Skill4:
                case OptionGroup.Skill5:
                case OptionGroup.Skill6:
                case OptionGroup.Skill7:
                case OptionGroup.Skill8:
                case OptionGroup.Skill9:
                case OptionGroup.Skill10:
                    return OptionGroup.Skill;

                case OptionGroup.Groggy1:
                case OptionGroup.Groggy2:
                case OptionGroup.Groggy3:
                case OptionGroup.Groggy4:
                case OptionGroup.Groggy5:
                    return OptionGroup.Groggy;

                case OptionGroup.Guard1:
                case OptionGroup.Guard2:
                case OptionGroup.Guard3:
                case OptionGroup.Guard4:
                case OptionGroup.Guard5:
                    return OptionGroup.Guard;

                case OptionGroup.Normal1:
                case OptionGroup.Normal2:
                case OptionGroup.Normal3:
                case OptionGroup.Normal4:
                case OptionGroup.Normal5:
                    return OptionGroup.Normal;

                case OptionGroup.Counter1:
                case OptionGroup.Counter2:
                case OptionGroup.Counter3:
                case OptionGroup.Counter4:
                case OptionGroup.Counter5:
                    return OptionGroup.Counter;

                case OptionGroup.Avoid1:
                case OptionGroup.Avoid2:
                case OptionGroup.Avoid3:
                case OptionGroup.Avoid4:
                case OptionGroup.Avoid5:
                    return OptionGroup.Avoid;

                case OptionGroup.Etc1:
                case OptionGroup.Etc2:
                case OptionGroup.Etc3:
                case OptionGroup.Etc4:
                case OptionGroup.Etc5:
                case OptionGroup.Etc6:
                case OptionGroup.Etc7:
                case OptionGroup.Etc8:
                case OptionGroup.Etc9:
                case OptionGroup.Etc10:
                    return OptionGroup.Etc;
            }

            return null;
        }

        public bool IsGenuine { get { return true; } }
    }
}
