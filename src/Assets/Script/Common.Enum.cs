namespace Assets.Script
{
	/// <summary>
	/// 친구 리스트 타입
	/// </summary>
	public enum FriendListType
	{
		/// <summary>
		/// The values run from 0 in declaration order, so new list types belong at the end.
		/// </summary>
		FriendList = 0,			/// 친구 리스트
		RequestFriendList,		/// 친구 추천 리스트
		RandomList,				/// 랜덤 친구 추천
		InvitedFriendList,		/// 내가 신청한 친구 리스트
	}
}   //	namespace Assets.Script

namespace Assets.Script
{
	/// <summary>
	/// Backed by sbyte, so the values must stay within -128..127.
	/// </summary>
	public enum LoginType : sbyte
	{
		FACEBOOK			=	0,
		GAMECENTER_IOS		=	1,
		GOOGLE				=	2,
		MAT					=	3,
		TAIWAN_MYPLAY		=	4,
		TWITTER				=	5,
	}
}// namespace Assets.Script
