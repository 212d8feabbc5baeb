/*
 * Reply to ending an async battle: a success flag and remaining seconds.
 */
namespace ServerLibrary.Packets
{
	public class AsyncBattleEndConfirmPacket : IPacket
	{
		public bool Success;
		public int RestSeconds;

		public PacketID ID
		{
			get { return PacketID.AsyncBattleEndConfirm; }
		}
	}
}
