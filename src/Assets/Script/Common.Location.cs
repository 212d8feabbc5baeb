namespace Assets.Script
{
    /// <summary>
    /// 위치 타입
    /// </summary>
	public enum LocationIndexType
	{
		/// <summary>
		/// Random is 0 and the rest follow in order.
		/// </summary>
		Random = 0,
		RandomOnce,
		RandomRange,
		Sequence,
		Index,
		SequenceRange,
	}
}   //  namespace Assets.Script
