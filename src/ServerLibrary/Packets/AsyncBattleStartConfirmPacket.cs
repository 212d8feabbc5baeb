/*
 * Reply to starting an async battle, carrying only a success flag.
 */
namespace ServerLibrary.Packets
{
	public class AsyncBattleStartConfirmPacket : IPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.AsyncBattleStartConfirm; }
		}
	}
}
