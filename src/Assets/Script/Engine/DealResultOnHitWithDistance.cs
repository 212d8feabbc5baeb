using System;

namespace Assets.Script.Engine
{
	/// <summary>
	/// What a hit does to the target: its defeat and groggy result, the buff it gives and how
	/// far it throws. Explosions keep one per distance band, up to m_maxDistance from the
	/// center.
	/// </summary>
	[Serializable]
	public class DealResultOnHitWithDistance
	{
		public float m_maxDistance;
		public DefeatType m_defeat = DefeatType.Defeat;
		public GroggyType m_groggyType = GroggyType.None;
		public AttackTable.BuffInfo m_buffInfo;
		public int m_additionalGroggyPercent;
		public float m_knockdownDistance;
		public float m_groggydownDistance;

		public DealResultOnHitWithDistance()
		{
		}

		public DealResultOnHitWithDistance(DefeatType defeatType, GroggyType groggyType, AttackTable.BuffInfo buffInfo, int additionalGroggyPercent, float knockdownDistance, float groggydownDistance)
		{
			m_defeat = defeatType;
			m_groggyType = groggyType;
			m_buffInfo = buffInfo;
			m_additionalGroggyPercent = additionalGroggyPercent;
			m_knockdownDistance = knockdownDistance;
			m_groggydownDistance = groggydownDistance;
		}

		public DefeatType DefeatType
		{
			get { return m_defeat; }
		}

		public GroggyType GroggyType
		{
			get { return m_groggyType; }
		}

		public AttackTable.BuffInfo BuffInfo
		{
			get { return m_buffInfo; }
			set { m_buffInfo = value; }
		}

		public int AdditionalGroggyPercent
		{
			get { return m_additionalGroggyPercent; }
		}

		public float KnockdownDistance
		{
			get { return m_knockdownDistance; }
		}

		public float GroggydownDistance
		{
			get { return m_groggydownDistance; }
		}

		/// <summary>The band of the distance: the first whose m_maxDistance reaches it, else the last; null for none.</summary>
		public static DealResultOnHitWithDistance Pick(DealResultOnHitWithDistance[] results, float distance)
		{
			if (results == null || results.Length == 0)
				return null;
			foreach (DealResultOnHitWithDistance result in results)
			{
				if (result != null && distance <= result.m_maxDistance)
					return result;
			}
			return results[results.Length - 1];
		}
	}
}
