/*
 * Request for NetID to activate trigger TriggerID, with a PermitSameKey flag and an interaction
 * count. Unlike the request packets that derive from AbstractRequestPacket, it implements only
 * IPacket.
 */
namespace ServerLibrary.Packets
{
	public class TriggerRequestPacket : IPacket
	{
		public NetID NetID;
		public NetID TriggerID;
		public bool PermitSameKey;
		public int InteractionCount;

		/// <summary>
		/// Sets every field at once. The parameterless constructor leaves them all at their
		/// defaults.
		/// </summary>
		public TriggerRequestPacket(NetID netID, NetID triggerID, bool permitSameKey, int interactionCount)
		{
			NetID = netID;
			TriggerID = triggerID;
			PermitSameKey = permitSameKey;
			InteractionCount = interactionCount;
		}

		public TriggerRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.TriggerRequest; }
		}
	}
}
