/*
 * Names one NetID under the NotifyGroggySuccess packet ID.
 */
namespace ServerLibrary.Packets
{
	public class NotifyGroggySuccessPacket : IPacket
	{
		public NetID NetID;

		public NotifyGroggySuccessPacket(NetID netID)
		{
			NetID = netID;
		}

		/// <summary>
		/// Leaves NetID at raw value 0, not NetID.Invalid.
		/// </summary>
		public NotifyGroggySuccessPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.NotifyGroggySuccess; }
		}
	}
}
