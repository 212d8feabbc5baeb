/*
 * Has no fields; the class supplies only PacketID.CoopSyncPlayersPos.
 */
namespace ServerLibrary.Packets
{
	public class CoopSyncPlayersPosPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopSyncPlayersPos; }
		}
	}
}
