/*
 * Request choosing a class type and a table MapID for a dispatch.
 */
namespace ServerLibrary.Packets
{
	public class DispatchStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public int _ClassType;
		public MapID _TableMapID;

		public PacketID ID
		{
			get { return PacketID.DispatchStartRequest; }
		}
	}
}
