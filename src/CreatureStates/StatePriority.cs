namespace CreatureStates
{
	/// <summary>
	/// Priorities of creature states: a new state replaces the current one only when its priority
	/// is at least as high, or once the current one has finished. Normal moves are 0.
	/// </summary>
	public enum StatePriority
	{
		Normal = 0,
		Jump = 1,
		Attack = 2,
		Threaten = 3,
		/// <summary>
		/// A reaction whose animation reached its cancel point drops to this, so attacks and
		/// guards may cut it short.
		/// </summary>
		StateCancelable = 4,
		Guard = 4,
		GuardDefeat = 5,
		Skill = 6,
		GuardCounter = 8,
		Defeat = 10,
		Knockback = 14,
		GroggySkillFail = 16,
		KnockdownGroggydown = 20,
		Stun = 22,
		InTheAir = 24,
		Groggy = 26,
		GroggyRidable = 27,
		Groggy2 = 28,
		Riding = 30,
		DeepSleep = 34,
		TankDeepSleep = 36,
		Dead = 40,
		Victory = 43,
		Lose = 43
	}
}
