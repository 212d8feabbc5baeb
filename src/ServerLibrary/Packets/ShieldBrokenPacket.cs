/*
 * Event that names, by NetID, the object whose shield broke.
 */
namespace ServerLibrary.Packets
{
	public class ShieldBrokenPacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.ShieldBroken; }
		}
	}
}
