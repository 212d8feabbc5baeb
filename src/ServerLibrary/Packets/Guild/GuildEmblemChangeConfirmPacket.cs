/*
 * Holds a result code and a GuildGold integer for GuildEmblemChangeConfirm. Success is code 0
 * only, and MessageIndex reports the raw code.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildEmblemChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int GuildGold;

		public PacketID ID
		{
			get { return PacketID.GuildEmblemChangeConfirm; }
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
