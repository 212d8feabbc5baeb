/*
 * Reply to authorization that delivers the player's state in one packet: name, creatures,
 * currencies, mail, friends, attendance, missions, time options, free shop, guild, events,
 * tickets, dispatch maps and server time.
 */
using Assets.Script;

namespace ServerLibrary.Packets
{
	public class AuthorizeConfirmPacket : IPacket
	{
		/// <summary>
		/// Stored as a byte, with Success as its only named value.
		/// </summary>
		public enum ResultCodeEnum : byte
		{
			Success,
		}

		public enum EventType : byte
		{
			None,
			EventReward,
		}

		public struct AttendInfo
		{
			public EventType EventType;
			public int AttendCount;
			public int EventRewardTableID;
		}

		public ResultCodeEnum ResultCode;
		public string UserName;
		public CreatureInfo[] CreatureInfos;
		public int ClassID;
		public Gold Gold;
		public Gem Gem;
		public MailBoxInfo[] MailBoxInfos;
		public FriendInfo[] ToFriendInfos;
		public FriendInfo[] RequestFriendInfos;
		public FriendInfo[] InvitedFriendInfos;
		public int AttendCount;
		public bool AttendReward;
		public int AttendRewardID;
		public AttendInfo[] AttendInfos;
		/// <summary>
		/// PurchaseAttendInfos uses the same AttendInfo layout as AttendInfos but is kept as a
		/// separate list.
		/// </summary>
		public AttendInfo[] PurchaseAttendInfos;
		public int HonorPoint;
		public MissionInfoKey[] RewardAvailableMissions;
		public TimeOptionInfo[] TimeOptionInfos;
		public FreeShopInfo[] FreeShopInfos;
		public GuildID GuildID;
		public int GuildLeaveRemainSec;
		public EventInfo[] EventInfos;
		public long ServerTime;
		public UserTicketInfo[] UserTicketInfos;
		public DispatchMapInfo[] _DispatchMapInfos;

		public PacketID ID
		{
			get { return PacketID.AuthorizeConfirm; }
		}
	}
}
