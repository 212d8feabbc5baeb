namespace Assets.Script
{
    /// <summary>
    /// 호위 타입
    /// </summary>
	public enum EscortType
	{
		/// <summary>
		/// Front is 0 and the rest follow in order; reordering changes stored values.
		/// </summary>
		Front = 0,
		Back,
		Left,
		Right,
		Around,
		RandomPosition,
	}
}   //  namespace Assets.Script
