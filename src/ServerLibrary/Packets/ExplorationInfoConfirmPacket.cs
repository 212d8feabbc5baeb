/*
 * Reply with a Success flag, a damage score, an Akkad value and a day ticket count, without
 * ISuccessCheckPacket.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationInfoConfirmPacket : IPacket
	{
		public bool Success;
		public long DamageScore;
		public int Akkad;
		public int ExplorationDayTicket;

		public PacketID ID
		{
			get { return PacketID.ExplorationInfoConfirm; }
		}
	}
}
