/*
 * Community menu actions as bit values; BlockFriend is 12, the sum of InviteFriend and
 * WaitAnswerFriend (4 and 8).
 */
namespace Assets.Script.Engine
{
	public enum E_COMMUNITYMENU
	{
		ShowInformation = 1,
		VisitCampFire,
		InviteFriend = 4,
		WaitAnswerFriend = 8,
		SendWhisper = 16,
		FriendlyMatch = 32,
		BlockUser = 64,
		UnBlockUser = 128,
		BlockFriend = 12
	}
}
