/*
 * Links one NetID to the NetID of its new target.
 */
namespace ServerLibrary.Packets
{
	public class NotifyTargetChangePacket : IPacket
	{
		public NetID NetID;
		public NetID TargetNetID;

		public PacketID ID
		{
			get { return PacketID.NotifyTargetChange; }
		}
	}
}
