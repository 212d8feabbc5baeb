/*
 * Public match-make notice carrying a single NetID.
 */
namespace ServerLibrary.Packets
{
	public class MatchMakePublicNotifyPacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.MatchMakePublicNotify; }
		}
	}
}
