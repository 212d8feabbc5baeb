/*
 * Notice that no opponent was found; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleNoOpponentPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattleNoOpponent; }
		}
	}
}
