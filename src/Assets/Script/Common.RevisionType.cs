namespace Assets.Script
{
    /// <summary>
    /// 상태값 수정 타입
    /// </summary>
    public enum RevisionType
    {
		/// <summary>
		/// All is 0 and the rest follow in order.
		/// </summary>
		All = 0,	/// 설정
		Increase,	/// 증가
		Reduce,		/// 감소
    }
}   //  namespace Assets.Script
