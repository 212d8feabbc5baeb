namespace Assets.Script
{
    /// <summary>
	/// 조건 타입
	/// </summary>
	public enum ConditionType
	{
		/// <summary>
		/// Count sits in the middle, so it is not the number of members; PlayerSkill and later
		/// entries come after it at 7 and above.
		/// </summary>
		Animation,		/// 특정 애니메이션이 들어오면
		Skill,			/// 특정 스킬이 들어오면
		HpRate,			/// 현재 피가 설정한 값보다 낮거나 높아지면
		Delay,			/// n초 뒤에
		HitCount,		/// 맞은 횟수가 
		Dead,			/// 죽으면
		Count,
		PlayerSkill,	/// 플레이어 스킬이 들어오면
		Spawn,			/// 스폰 했을 때
		PlayerHpRate,	/// 시전자자의 현재 피가 설정한 값보다 낮거나 높아지면
		Trigger,		/// 트리거가 들어오면
	}
}   //	namespace Assets.Script
