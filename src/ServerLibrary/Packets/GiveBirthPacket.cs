/*
 * Message linking a NetID to a ChildNetID and a ChildIndex; the empty constructor leaves all three
 * at their defaults.
 */
namespace ServerLibrary.Packets
{
	public class GiveBirthPacket : IPacket
	{
		public NetID NetID;
		public NetID ChildNetID;
		public int ChildIndex;

		public GiveBirthPacket(NetID netID, NetID childNetID, int childIndex)
		{
			NetID = netID;
			ChildNetID = childNetID;
			ChildIndex = childIndex;
		}

		public GiveBirthPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.GiveBirth; }
		}
	}
}
