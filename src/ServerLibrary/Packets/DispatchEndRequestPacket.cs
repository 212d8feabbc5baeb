/*
 * Request naming a table MapID and an OPCodeType value for ending a dispatch.
 */
namespace ServerLibrary.Packets
{
	public class DispatchEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public enum OPCodeType : int
		{
		}

		public MapID _TableMapID;
		public OPCodeType _OPCode;

		public PacketID ID
		{
			get { return PacketID.DispatchEndRequest; }
		}
	}
}
