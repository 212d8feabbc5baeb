/*
 * Server notice listing party battle cancel infos, with a result code checked through
 * ISuccessCheckPacket.
 */
namespace ServerLibrary.Packets
{
	public class PartyBattleCancelFromServerNotifyPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		/// <summary>
		/// Only Success is named, so any other code arrives as an unnamed enum value.
		/// </summary>
		public ResultType Result;
		public PartyBattleCancelInfo[] CancelInfos;

		public PacketID ID
		{
			get { return PacketID.PartyBattleCancelFromServerNotify; }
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
