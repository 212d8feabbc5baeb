/*
 * Notice carrying a byte-sized reason, None or DUPLICATEUSER, for a forced disconnect.
 */
namespace ServerLibrary.Packets
{
	public class ForceDisconnectPacket : IPacket
	{
		public enum Reason : byte
		{
			None,
			DUPLICATEUSER,
		}

		public Reason DisconnectReason;

		public PacketID ID
		{
			get { return PacketID.ForceDisconnect; }
		}
	}
}
