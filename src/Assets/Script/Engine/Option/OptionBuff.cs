namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// An option buff: a buff that an option gives under a condition (on a critical, on a
	/// kill...), to the creature itself or to the other creature of the event. The buff's data
	/// (BuffData) says when and on whom it fires.
	/// </summary>
	public class OptionBuff
	{
		/// <summary>The moments at which option buffs may fire.</summary>
		public enum ApplyCondition
		{
			None = 0,
			ApplyAfterStart,
			Attack,
			AttackToBoss,
			AttackToRaidBoss,
			AttackWithFlameSeal,
			AttackWithFrostSeal,
			AttackWithElectricSeal,
			AttackWithPoisoningSeal,
			CriticalAttack,
			CriticalDefeat,
			Defeat,
			DefeatFromBoss,
			DefeatFromRaidBoss,
			Defenseless,
			Die,
			GroggyDefeat,
			GroggyDownDefeat,
			Kill,
			KillSemiBoss,
			MaxAttackDamage,
			MinAttackDamage
		}

		public readonly OptionBuffTableID ID;

		public OptionBuff(OptionBuffTableID id)
		{
			ID = id;
		}

		/// <summary>The buff it gives, or null when the buff table lacks it.</summary>
		public BuffData Data
		{
			get
			{
				if (Engine.Instance == null || Engine.Instance.DataManager == null || Engine.Instance.DataManager.m_buffTable == null)
					return null;
				return Engine.Instance.DataManager.m_buffTable.GetBuffData(ID.BuffTypeID);
			}
		}
	}
}
