/*
 * Server notice with no fields, identified only by PartyDelFromServerNotify.
 */
namespace ServerLibrary.Packets
{
	public class PartyDelFromServerNotifyPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.PartyDelFromServerNotify; }
		}
	}
}
