/*
 * A networked pickup that chooses one buff option by weighted lottery when enabled, spawns that
 * option's effect at a randomly chosen position, and asks the player to auto-move there. Each
 * frame, Update checks the player's distance to that position; inside m_distance the chosen buff
 * is applied to the player, the spawned effect is removed and an optional pickup effect appears.
 * OnEnable sets m_selectionIndex, m_instance and m_position, and Update, AdjustBuff and the goto
 * helpers read them. Disabling removes the effect and cancels the auto-move.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
    public class BuffObjectScript : NetIDScript
    {
        [Serializable]
        public class BuffSelection
        {
            /// <summary>
            /// Relative weight, not a percentage: an entry's odds are its weight divided by the sum
            /// of all weights.
            /// </summary>
            public int m_selectionChance;
            public GameObject m_effect;

            public int m_buffTypeID;
            public int m_buffLevelMan;
            public BuffTarget m_buffTarget = BuffTarget.From;
            [BuffTargetMask]
            public BuffTargetMask m_buffTargetMask = BuffTargetMask.Player | BuffTargetMask.Monster |
                                                     BuffTargetMask.SemiBossMonster | BuffTargetMask.BossMonster |
                                                     BuffTargetMask.RaidBossMonster | BuffTargetMask.ChapterBossMonster;
            public float m_buffRange;
        }

        /// <summary>
        /// Pickup radius in world units, compared with the player's distance every frame.
        /// </summary>
        public float m_distance = 1f;
        public Transform[] m_positions;

        public GameObject m_getEffect;
        public BuffSelection[] m_buffSelections = new BuffSelection[0];

        #region PRIVATE_MEMBER

        /// <summary>
        /// Index chosen by LotterySelection on each enable; it stays fixed until the next enable.
        /// </summary>
        private int m_selectionIndex;
        private GameObject m_instance;
        private Transform m_position;

        private BuffSelection CurrentBuffSelection
        {
            // m_buffSelections must hold at least one entry, because this indexes the array
            // directly and the field defaults to an empty array.
            get { return m_buffSelections[m_selectionIndex]; }
        }

        /// <summary>
        /// With weights 30 and 70 the roll is in 0..99; a roll of 45 fails the first entry (45
        /// &gt;= 30), drops to 15 and lands on index 1. If no entry matches, as when every weight
        /// is 0, the result is index 0.
        /// </summary>
        private int LotterySelection()
        {
            int totalValue = 0;

            for (int i = 0; i < m_buffSelections.Length; ++i)
            {
                totalValue += m_buffSelections[i].m_selectionChance;
            }

            int selectionValue = UnityEngine.Random.Range(0, totalValue);

            for (int i = 0; i < m_buffSelections.Length; ++i)
            {
                int selectionChance = m_buffSelections[i].m_selectionChance;
                if (selectionValue < selectionChance)
                {
                    return i;
                }
                selectionValue = selectionValue - selectionChance;
            }

            return 0;
        }
        
        private void OnEnable()
        {
            // The buff is re-rolled on every enable, so a pooled object that is enabled again can
            // offer a different buff.
            m_selectionIndex = LotterySelection();
            
            if (this.CurrentBuffSelection.m_effect == null)
            {
                Util.EditorLogError("Effect is not set");
                return;
            }

            // On these early returns m_instance stays null, so Update does nothing until the next
            // enable.
            if (m_positions == null || m_positions.Length == 0)
            {
                Util.EditorLogError("Position is not set");
                return;
            }

            m_position = m_positions[UnityEngine.Random.Range(0, m_positions.Length)];
            // The effect spawns at the chosen point's position and rotation, not at this object's
            // transform.
            m_instance = GameObjectPool.Instantiate(this.CurrentBuffSelection.m_effect, m_position.position, m_position.rotation);
            CallPlayerAutoGoto();
        }

        private void OnDisable()
        {
            this.DestroyBuffObject();
        }

        private void DestroyBuffObject()
        {
            // Auto-move is cancelled before the effect is released, and this also happens on a
            // second call after the instance is already gone.
            CallPlayerStopGoto();
            if (m_instance != null)
            {
                GameObjectPool.Destroy(m_instance, true, false);
                m_instance = null;
            }
        }

        private void Update()
        {
            if (m_instance == null)
            {
                return;
            }

            if (m_position == null)
            {
                return;
            }

            // Distance is measured to the chosen spawn point, so the object's own transform has no
            // effect on pickup.
            if (CommonMath.GetDistance(m_position.position, Engine.Engine.Instance.Player.Position) < m_distance)
            {
                AdjustBuff();
            }
        }

        private void AdjustBuff()
        {
            BuffApplyer.CombinateStart();
            // The player is passed as the buff source, and CombinateStart and CombinateEnd bracket
            // this single apply call.
            BuffApplyer.ApplyFrom(new BuffTypeID(CurrentBuffSelection.m_buffTypeID), CurrentBuffSelection.m_buffLevelMan, 10000,
                                  CurrentBuffSelection.m_buffTarget, CurrentBuffSelection.m_buffTargetMask,
                                  CurrentBuffSelection.m_buffRange, Engine.Engine.Instance.Player,
                                  0, false);
            BuffApplyer.CombinateEnd();

            // Clearing m_instance here stops Update from applying the buff again, so each enable
            // grants the buff at most once; m_position stays set for the pickup effect below.
            this.DestroyBuffObject();
            if (m_getEffect != null)
            {
                GameObjectPool.Instantiate(m_getEffect, m_position.position, m_position.rotation);
            }
        }

        // 서버 Gameblocker에서 타격되지 않게 별도 Packet을 보냄.
        private void CallPlayerAutoGoto()
        {
            if (m_position == null)
            {
                return;
            }

            if (Engine.Engine.Instance.Player == null)
            {
                return;
            }

            // Without a valid NetID the move request can't be tied to this object, so it only logs
            // and returns.
            if (NetID == NetID.Invalid)
            {
                Debug.LogError("Auto Go To NetID is invalid : " + name);
                return;
            }

            // StopGoTo later cancels by the same NetID, so both calls refer to the same move
            // request.
            Engine.Engine.Instance.Player.AutoGoTo(NetID, m_position.position);
        }

        private void CallPlayerStopGoto()
        {
            // m_position is null when OnEnable stopped early, so no stop request is sent for a
            // move that was never started.
            if (m_position == null)
            {
                return;
            }

            if (Engine.Engine.Instance.Player == null)
            {
                return;
            }

            if (NetID == NetID.Invalid)
            {
                Debug.LogError("Auto Go To NetID is invalid : " + name);
                return;
            }

            Engine.Engine.Instance.Player.StopGoTo(NetID);
        }
        #endregion
    }
}
