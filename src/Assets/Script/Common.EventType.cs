namespace Assets.Script
{
    /// <summary>
    /// 이벤트 타입
    /// </summary>
	public enum EventType
	{
        /// <summary>
        /// Escort is pinned to 0 and the rest follow in order, so new kinds belong at the end.
        /// </summary>
        Escort = 0,     /// 호위
        UseSkill,       /// 스킬 시전.
        Spawn,          /// 소환
        MoveToDummy,    /// 타겟 찾기
        Buff,           /// 버프, 디버프

        RunAway,        /// 살려줘~
        Animation,      /// 애니메이션
	}
}   //  namespace Assets.Script
