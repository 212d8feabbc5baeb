/*
 * Event for NetID invoking trigger TriggerID with its interaction count. It is sent under the
 * TriggerInvoke packet ID.
 */
namespace ServerLibrary.Packets
{
	public class TriggerInvoketPacket : IPacket
	{
		public NetID NetID;
		public NetID TriggerID;
		public int InteractionCount;

		public PacketID ID
		{
			get { return PacketID.TriggerInvoke; }
		}
	}
}
