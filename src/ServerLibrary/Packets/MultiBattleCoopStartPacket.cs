/*
 * Signal that the coop battle starts; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleCoopStartPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattleCoopStart; }
		}
	}
}
