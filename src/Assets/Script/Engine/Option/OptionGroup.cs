namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// The combat phase an option belongs to. None is always active; the numbered groups of a
	/// kind (Skill1..Skill10) also switch on their general group (Skill) while they run.
	/// </summary>
	public enum OptionGroup
	{
		None = 0,
		NormalAttack,
		BaseSkill,
		Command,
		Skill, Skill1, Skill2, Skill3, Skill4, Skill5, Skill6, Skill7, Skill8, Skill9, Skill10,
		Normal, Normal1, Normal2, Normal3, Normal4, Normal5,
		Groggy, Groggy1, Groggy2, Groggy3, Groggy4, Groggy5,
		Guard, Guard1, Guard2, Guard3, Guard4, Guard5,
		Counter, Counter1, Counter2, Counter3, Counter4, Counter5,
		Avoid, Avoid1, Avoid2, Avoid3, Avoid4, Avoid5,
		Etc, Etc1, Etc2, Etc3, Etc4, Etc5, Etc6, Etc7, Etc8, Etc9, Etc10
	}
}
