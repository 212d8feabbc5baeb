/*
 * Carries a byte chunk tagged with DivideID, TotalSize, TotalCount and its own CurrentIndex.
 */
namespace ServerLibrary.Packets
{
	public class DividedPacket : IPacket
	{
		public int DivideID;
		public int TotalSize;
		public int TotalCount;
		public int CurrentIndex;
		public byte[] Contents;

		public PacketID ID
		{
			get { return PacketID.DividedPacketID; }
		}
	}
}
