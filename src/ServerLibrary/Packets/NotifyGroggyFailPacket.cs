/*
 * Names one NetID under the NotifyGroggyFail packet ID.
 */
namespace ServerLibrary.Packets
{
	public class NotifyGroggyFailPacket : IPacket
	{
		public NetID NetID;

		public NotifyGroggyFailPacket(NetID netID)
		{
			NetID = netID;
		}

		/// <summary>
		/// Leaves NetID at raw value 0, not NetID.Invalid.
		/// </summary>
		public NotifyGroggyFailPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.NotifyGroggyFail; }
		}
	}
}
