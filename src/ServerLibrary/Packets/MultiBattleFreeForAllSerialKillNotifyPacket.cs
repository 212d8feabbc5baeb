/*
 * Reports the current serial kill count in free-for-all.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleFreeForAllSerialKillNotifyPacket : IPacket
	{
		public int SerialKillCount;

		public PacketID ID
		{
			get { return PacketID.MultiBattleFreeForAllSerialKillNotify; }
		}
	}
}
