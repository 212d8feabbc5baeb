using System;
using Assets.Script.Engine.Option;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The definition of one buff type: how long it lasts, how it renews, the options it gives
	/// while it lasts, what it does on a timer, what it switches on, and, for option buffs, when
	/// and on whom it fires.
	/// </summary>
	[Serializable]
	public class BuffData
	{
		public int m_buffTypeID;
		public int NameTableID;
		public string m_iconURL;
		public BuffCategory m_category;
		public BuffAttribute m_attribute;
		/// <summary>Seconds the buff lasts; 0 or less lasts until removed.</summary>
		public float m_maintainTime;
		public BuffRenewType m_renewType;
		public BuffProbabilityCombination m_probabilityCombination;
		public OptionValue[] m_options = new OptionValue[0];
		public BuffTimingActionType m_timingAction = BuffTimingActionType.None;
		public float m_timingInterval = 1f;
		/// <summary>Amount of the timing action: hp, or a share in 1/10000.</summary>
		public int m_timingValue;
		public BuffToggleActionType[] m_toggleActions = new BuffToggleActionType[0];
		/// <summary>Hits taken (defeat) or given (attack) after which the buff ends; 0 for none.</summary>
		public int m_maxDefeatCount;
		public int m_maxAttackCount;
		/// <summary>Kept through death when removing buffs with checkRemainDie.</summary>
		public bool m_remainDie;
		public OptionBuff.ApplyCondition m_optionCondition;
		public BuffTarget m_optionTarget;
		public int m_optionLevel = 1;
		public int m_optionProbabilityPerTT = 10000;

		public BuffTypeID TypeID
		{
			get { return new BuffTypeID(m_buffTypeID); }
		}

		public bool IsDebuff
		{
			get { return m_category == BuffCategory.Debuff_Solo || m_category == BuffCategory.Debuff_Multi; }
		}

		/// <summary>Multi buffs stack one instance per origin; solo buffs keep one instance.</summary>
		public bool IsMulti
		{
			get { return m_category == BuffCategory.Buff_Multi || m_category == BuffCategory.Debuff_Multi; }
		}

		public bool HasToggle(BuffToggleActionType toggle)
		{
			return Array.IndexOf(m_toggleActions, toggle) >= 0;
		}
	}
}
