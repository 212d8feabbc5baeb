/*
 * Holds a result code and a GuildRandomInfo array for GuildRandomConfirm. IsSuccess needs code 0,
 * and MessageIndex returns the raw code unchanged.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildRandomConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildRandomInfo[] GuildRandomInfos;

		public PacketID ID
		{
			get { return PacketID.GuildRandomConfirm; }
		}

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
