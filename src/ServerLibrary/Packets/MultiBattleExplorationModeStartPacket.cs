/*
 * A fieldless packet: on the wire, its frame body carries only its PacketID.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleExplorationModeStartPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattleExplorationModeStart; }
		}
	}
}
