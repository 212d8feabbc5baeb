/*
 * Packet naming the creature defeated while groggy, by its network id only.
 */
namespace ServerLibrary.Packets
{
	public class DefeatOnGroggyPacket : IPacket
	{
		public NetID		NetID;

		public DefeatOnGroggyPacket(NetID netID)
		{
			NetID = netID;
		}

		public DefeatOnGroggyPacket()
		{ }

		public PacketID ID
		{
			get { return PacketID.DefeatOnGroggy; }
		}
	}
}
