/*
 * Turns on at most one HP band's flow, UV and color animators and turns the others off. The
 * constructor sorts the bands by threshold in descending order, in place in the caller's array.
 * Update picks the band with the smallest threshold at or above the HP percent and only toggles
 * animators when that choice changes.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	public class TurnAnimatorManager
	{
		[Serializable]
		public class TurnAnimatorByHp
		{
			[Range(1, 100)]
			public int m_upToPercentOfHP;
			public FlowIntensityAnimator m_flowIntensityAnimator;
			public UVAnimator m_uvAnimator;
			public ColorAnimator m_colorAnimator;

			public void Turn(bool turn)
			{
				if (m_flowIntensityAnimator != null)
					m_flowIntensityAnimator.enabled = turn;
				if (m_uvAnimator != null)
					m_uvAnimator.enabled = turn;
				if (m_colorAnimator != null)
					m_colorAnimator.enabled = turn;
			}
		}

		public TurnAnimatorManager(TurnAnimatorByHp[] turnAnimatorByHp)
		{
			m_turnAnimatorByHp = turnAnimatorByHp;
			if (m_turnAnimatorByHp != null)
			{
				// 내림차순 정렬
				Array.Sort(turnAnimatorByHp,
					(lhs, rhs) => rhs.m_upToPercentOfHP.CompareTo(lhs.m_upToPercentOfHP));
			}
		}

		public int GetTurnAnimatorIndex(float hpRate)
		{
			if (m_turnAnimatorByHp == null || m_turnAnimatorByHp.Length == 0)
			{
				return -1;
			}

			// Truncates, so 0.505 becomes 50. With bands 100, 50 and 30 and an HP rate of 0.47,
			// the rate becomes 47; the bands 100 and 50 qualify, and 50, the smallest, is
			// returned. If every threshold is below the percent, the result is -1.
			int inputHp = (int) (hpRate * 100);

			int retIndex = -1;
			int currentMinHp = int.MaxValue;

			for (int i = 0; i < m_turnAnimatorByHp.Length; ++i)
			{
				if (m_turnAnimatorByHp[i].m_upToPercentOfHP < inputHp)
				{
					continue;
				}
				
				if (m_turnAnimatorByHp[i].m_upToPercentOfHP < currentMinHp)
				{
					currentMinHp = m_turnAnimatorByHp[i].m_upToPercentOfHP;
					retIndex = i;
				}
			}

			return retIndex;
		}

		public void Update(float hpRate)
		{
			int index = GetTurnAnimatorIndex(hpRate);
			// An unchanged index skips the toggling. This also covers a null band array, since
			// both the index and the starting value are -1.
			if (index == m_turnAnimatorIndex)
			{
				return;
			}
			m_turnAnimatorIndex = index;

			for (int i = 0; i < m_turnAnimatorByHp.Length; ++i)
			{
				var bindAnimator = m_turnAnimatorByHp[i];
				bool turn = m_turnAnimatorIndex == i;
				bindAnimator.Turn(turn);
			}
		}

		readonly TurnAnimatorByHp[] m_turnAnimatorByHp;

		int m_turnAnimatorIndex = -1;
	}
}
