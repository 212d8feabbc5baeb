/*
 * A MonoBehaviour holds a set of configurable dialog triggers for one creature and forwards events
 * to them while its own m_enabled flag is set. The distance-to-player trigger is checked every
 * frame in Update. The HP, dismissal, death, rescue and skill triggers fire only when outside code
 * calls the matching CreateDialog method. Each trigger derives from an abstract base that picks a
 * line, either by fixed dialog ID or at random from a dialog group, and shows it as a speech
 * bubble on the creature. SetOwner must run before events arrive, because every trigger receives
 * the stored creature. All triggers except the skill one switch themselves off after firing, so
 * each speaks at most once until re-enabled.
 */
using Assets.Script.Common;
using Assets.Script.Engine;
using UnityEngine;

namespace Assets.Script
{
    public class BattleDialogScript : MonoBehaviour
    {
        /// <summary>
        /// Master switch for the whole component. Each element also has its own m_enabled, and both
        /// must be true for a line to appear.
        /// </summary>
        public bool m_enabled = false;
        public BattleDialogDistanceWithPC m_battleDialogDistanceWithPC;
        public BattleDialogByHpRate m_battleDialogByHp;
        public BattleDialogByHpRate[] m_battleDialogByHps = null;
        public BattleDialogOnce m_battleDialogWhenDismiss;
        public BattleDialogOnce m_battleDialogWhenDead;
        public BattleDialogOnce m_battleDialogWhenRescued;
        public BattleDialogWhenSkill[] m_battleDialogWhenSkill = null;

        /// <summary>
        /// Stays null until SetOwner is called, and is passed to every element exactly as stored.
        /// </summary>
        CreatureScript m_creature = null;

        public void SetOwner(CreatureScript owner)
        {
            m_creature = owner;
        }

        /// <summary>
        /// Runs every frame so the distance trigger fires as soon as the player is close enough.
        /// After it fires it disables itself, and later frames return early inside Process.
        /// </summary>
        void Update()
        {
            if (false == m_enabled)
                return;

            m_battleDialogDistanceWithPC.Process(m_creature);
        }
        /// <summary>
        /// Checks the single HP trigger and every entry in the array. Each one fires once when HP
        /// drops below its own threshold. Example: with thresholds 0.5 and 0.2 and an HP rate of
        /// 0.3, only the 0.5 entry speaks; the 0.2 entry waits for a later call.
        /// </summary>
        public void CreateDialogByHp()
        {
            if (false == m_enabled)
                return;

            m_battleDialogByHp.Process(m_creature);

            if (null != m_battleDialogByHps)
                foreach (var i in m_battleDialogByHps)
                    i.Process(m_creature);
        }
        public void CreateDialogWhenDismiss()
        {
            if (false == m_enabled)
                return;

            m_battleDialogWhenDismiss.Process(m_creature);
        }
        public void CreateDialogWhenDead()
        {
            if (false == m_enabled)
                return;

            m_battleDialogWhenDead.Process(m_creature);
        }
        public void CreateDialogWhenRescued()
        {
            if (false == m_enabled)
                return;

            m_battleDialogWhenRescued.Process(m_creature);
        }
        /// <summary>
        /// Every entry whose m_skillIndex matches speaks, and because these entries never disable
        /// themselves, they speak again on each use. This method requires a non-null array whenever
        /// the component is enabled.
        /// </summary>
        public void CreateDialogWhenSkill(int skillIndex)
        {
            if (false == m_enabled)
                return;

            foreach (var i in m_battleDialogWhenSkill)
                if (skillIndex == i.m_skillIndex)
                    i.Process(m_creature);
        }
    }

    public abstract class AbstractBattleDialogElement
    {
        public bool m_enabled = false;

        [Header("Dialog ID가 0이면 Dialog Group ID 유효")]
        public int m_dialogID = 0;
        public int m_dialogGroupID = 0;
        public float m_remainTime = 5.0f;

        public abstract void Process(CreatureScript creature);

        /// <summary>
        /// A dialog ID of 0 selects the group path. Random.Range with ints excludes its upper
        /// bound, so a group of 3 lines yields index 0, 1 or 2. An empty group logs an error. A
        /// fixed ID with no table entry shows nothing. In every case, doOnce still disables the
        /// element, even when no bubble appeared.
        /// </summary>
        protected void CreateDialog(CreatureScript creature, bool doOnce)
        {
            if (0 == m_dialogID)
            {
                DialogTable.DialogInfo[] dialogs = DialogTable.GetByGroupID(m_dialogGroupID);
                if (0 < dialogs.Length)
                {
                    DialogTable.DialogInfo dialogInfo = dialogs[Random.Range(0, dialogs.Length)];
                    creature.CreateSpeechBubble(dialogInfo.Desc, m_remainTime, false, true);
                }
                else
                    Debug.LogError("Can't Find Dialogs by Dialog Group ID : " + m_dialogGroupID);
            }
            else
            {
                DialogTable.DialogInfo dialogInfo = DialogTable.Get(m_dialogID);
                if (null != dialogInfo)
                    creature.CreateSpeechBubble(dialogInfo.Desc, m_remainTime, false, true);
            }
            
            if (doOnce)
                m_enabled = false;
        }
    }

    [System.Serializable]
    public class BattleDialogDistanceWithPC : AbstractBattleDialogElement
    {
        /// <summary>
        /// The comparison below is strict, so the line fires only when the distance is below this
        /// value, not equal to it.
        /// </summary>
        public float m_distanceUnder = 0.0f;
        
        public override void Process(CreatureScript creature)
        {
            // Without a player there is nothing to measure against, so the check is skipped; the
            // element stays enabled for later frames.
            if (null == Engine.Engine.Instance.Player)
                return;
            if (false == m_enabled)
                return;

            var distance = CommonMath.GetDistance(creature, Engine.Engine.Instance.Player);
            if (distance < m_distanceUnder)
                CreateDialog(creature, true);
        }
    }
    [System.Serializable]
    public class BattleDialogByHpRate : AbstractBattleDialogElement
    {
        /// <summary>
        /// The test is strict. With 0.5, the line fires once HpRate drops under half, not at
        /// exactly 0.5.
        /// </summary>
        [Range(0, 1)]
        public float m_hpRate = 0;

        public override void Process(CreatureScript creature)
        {
            if (false == m_enabled)
                return;

            if (creature.HpRate < m_hpRate)
                CreateDialog(creature, true);
        }
    }
    [System.Serializable]
    public class BattleDialogOnce : AbstractBattleDialogElement
    {
        public override void Process(CreatureScript creature)
        {
            if (false == m_enabled)
                return;

            CreateDialog(creature, true);
        }
    }
    [System.Serializable]
    public class BattleDialogWhenSkill : AbstractBattleDialogElement
    {
        public int m_skillIndex = 0;

        /// <summary>
        /// Passes doOnce false, so this element stays enabled and can speak on every matching skill
        /// use.
        /// </summary>
        public override void Process(CreatureScript creature)
        {
            if (false == m_enabled)
                return;

            CreateDialog(creature, false);
        }
    }
}
