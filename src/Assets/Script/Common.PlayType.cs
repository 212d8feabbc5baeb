namespace Assets.Script
{
    /// <summary>
    /// 재생 타입
    /// </summary>
	public enum PlayType
	{
		/// <summary>
		/// The ByEvent variants follow their plain counterparts, values 2 and 3.
		/// </summary>
		Once = 0,
		Loop,
		OnceByEvent,
		LoopByEvent,
	}
}   //  namespace Assets.Script
