/*
 * Notice that the member with this NetID left.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleMemberLeavePacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.MultiBattleMemberLeave; }
		}
	}
}
