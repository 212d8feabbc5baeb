/*
 * Reply tagged LoginConfirm that returns the login result, user ID and name, the game server IP
 * and port, an instant key, a seed string, the platform user ID, the platform list and the server
 * type.
 */
namespace ServerLibrary.Packets
{
	public class LoginConfirmPacket : IPacket
	{
		/// <summary>
		/// Byte-sized codes: OK and Success are both 0, followed by UnregisteredUser 1,
		/// PlatformUnauthorized 2, NameDuplicated 3, NameTooShort 4, NameTooLong 5,
		/// NameHasInvalidRune 6 and unusableName 7.
		/// </summary>
		public enum ResultType : byte
		{
			OK = 0,
			Success = OK,
			UnregisteredUser,
			PlatformUnauthorized,
			NameDuplicated,
			NameTooShort,
			NameTooLong,
			NameHasInvalidRune,
			unusableName,
		}

		public enum ServerTypeEnum : int
		{
			Normal,
			IosReview,
		}

		public ResultType Result;
		public UserID UserID;
		public string UserName;
		public string GameServerIP;
		public ushort GameServerPort;
		public long InstantKey;
		public string XignCodeSeed;
		public string PlatformUserID;
		public PlatformID[] PlatformTypeList;
		public ServerTypeEnum ServerType;

		public PacketID ID
		{
			get { return PacketID.LoginConfirm; }
		}
	}
}
