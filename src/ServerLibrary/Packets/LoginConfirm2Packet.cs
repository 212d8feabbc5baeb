/*
 * Reply tagged LoginConfirm2 that mirrors LoginConfirmPacket's fields under underscore names. It
 * reuses that class's ResultType and ServerTypeEnum, so both replies share the same result and
 * server-type codes.
 */
namespace ServerLibrary.Packets
{
	public class LoginConfirm2Packet : IPacket
	{
		public LoginConfirmPacket.ResultType _Result;
		public UserID _UserID;
		public string _UserName;
		public string _GameServerIP;
		public ushort _GameServerPort;
		public long _InstantKey;
		public string _XignCodeSeed;
		public string _PlatformUserID;
		public PlatformID[] _PlatformTypeList;
		public LoginConfirmPacket.ServerTypeEnum _ServerType;

		public PacketID ID
		{
			get { return PacketID.LoginConfirm2; }
		}
	}
}
