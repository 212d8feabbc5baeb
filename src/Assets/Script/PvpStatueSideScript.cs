/*
 * Controls one side's statue, a creature placed among this object's children. The statue is
 * deactivated from Awake until StartPvp activates it and initialises it with Statue CreatureInfo
 * holding the given NetID and its stat's max HP. The opposing side's statue also gets the Statue
 * system AI.
 */
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;

namespace Assets.Script
{
    public class PvpStatueSideScript : MonoBehaviour
    {
        /// <summary>
        /// Inspector-set side; this class itself never reads it.
        /// </summary>
        public PvpSide m_pvpSide;
        private CreatureScript m_statueScript;

        void Awake()
        {
            m_statueScript = GetComponentInChildren<CreatureScript>();
            m_statueScript.Activate = false;
        }

        public CreatureScript StartPvp(NetID netID, bool isMySide)
        {
            m_statueScript.Activate = true;

            CreatureInfo statueCreatureInfo = new CreatureInfo(
                CreatureType.Statue,
                string.Empty,
                m_statueScript.name,
                m_statueScript.ClassID,
                netID,
                m_statueScript.Stat.m_maxHp,
                ServerLibrary.Packets.Level.Invalid,
                new Exp(0),
                null,
                new SkillGrownID[0]);

            // The two sides get different InitCreature flags, and only the opposing statue is
            // given AI.
            if (isMySide == true)
            {
                m_statueScript.InitCreature(statueCreatureInfo, false, false, true, true, CreatureShaderUtil.LightQuality.OnePixelLight);
            }
            else
            {
                m_statueScript.InitCreature(statueCreatureInfo, true, false, false, true, CreatureShaderUtil.LightQuality.OnePixelLight);
                m_statueScript.InitAI(SystemAIType.Statue, Vector3.zero, 0);
            }
            return m_statueScript;
        }
    }
}
