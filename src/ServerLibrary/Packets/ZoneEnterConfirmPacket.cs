/*
 * Reply to entering a zone: a host flag, the zone ID, the users' net IDs and the monster infos.
 */
namespace ServerLibrary.Packets
{
	public class ZoneEnterConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public bool Success;
		public bool IsHost;
		public int ZoneID;
		public NetID[] UserNetIDs;
		public MonsterInfo[] MonsterInfos;

		public PacketID ID
		{
			get { return PacketID.ZoneEnterConfirm; }
		}

		/// <summary>
		/// Only Result decides IsSuccess; the separate Success field is not read here.
		/// </summary>
		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
