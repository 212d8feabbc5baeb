using System;
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
    // PVP 패배 연출
    internal class LoseState : ICreatureState
    {
        private readonly CreatureScript m_creature;
        private bool m_animationPlayed;
        private float m_elapsedTime = 0f;               // 연출 시작을 위한 지연 처리를 위해 사용
        private Handle m_invincibleHandle = null;

        public LoseState(CreatureScript creature)
        {
            m_creature = creature;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.Lose; }
        }

        public int Priority
        {
            get { return 43; }
        }

        public bool Finished
        {
            // update에서 state 변경 안하면 계속 불림. 명시적 변경을 위해 항상 false 리턴함
            get { return false; }
        }

        private const float DelayTime = 0.7f;        // lose state 시작 후 delayTime 이후에 애니메이션 플레이

        public void Start()
        {
            m_creature.DisplayInvincible = false;
            // Invincibility is held with no time limit until End unlocks this handle.
            m_invincibleHandle = m_creature.LockInvincible(float.MaxValue);
            m_creature.ExcludeToBeTarget = true;
        }

        public void Update()
        {
            // 1회 play 애니메이션 끝나면 종료 애니메이션 play (기절 상태 유지)
            if (m_animationPlayed)
            {
                if (m_creature.IsAnimationOver)
                {
                    // Plays the looping standing pose once the one-shot lose animation is over.
                    m_creature.PlayAnimation("pvp_lose_stand", true, 0, true, 0);
                }
            }
            else
            {
                m_elapsedTime += Assets.Script.Engine.Engine.Instance.DeltaTime;

                if (m_elapsedTime > DelayTime)
                {
                    m_creature.PlayAnimation("pvp_lose_start", false, 0, true, 0);
                    m_animationPlayed = true;
                }
            }
        }

        public void End()
        {
            m_creature.DisplayInvincible = true;
            if (m_invincibleHandle != null)
            {
                m_creature.UnlockInvincible(m_invincibleHandle);
                m_invincibleHandle = null;
            }

            m_creature.ExcludeToBeTarget = false;
        }

        public bool CanWarp { get { return false; } }
    }
}
