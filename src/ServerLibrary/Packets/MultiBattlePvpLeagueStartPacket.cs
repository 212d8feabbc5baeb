/*
 * Signal that the PvP league match starts; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattlePvpLeagueStartPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattlePvpLeagueStart; }
		}
	}
}
