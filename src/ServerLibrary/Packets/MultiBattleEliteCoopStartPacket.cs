/*
 * Signal that elite coop starts; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleEliteCoopStartPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattleEliteCoopStart; }
		}
	}
}
