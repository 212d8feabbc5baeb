/*
 * Reply to accepting a public join, with a result code and the joined member's CreatureInfo.
 */
namespace ServerLibrary.Packets
{
	public class PartyPublicJoinAcceptConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public CreatureInfo Member;

		public PacketID ID
		{
			get { return PacketID.PartyPublicJoinAcceptConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, 0 on Success.
			get { return (int)Result; }
		}
	}
}
