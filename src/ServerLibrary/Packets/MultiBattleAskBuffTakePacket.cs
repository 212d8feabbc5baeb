/*
 * Asks to take the buff identified by BuffNetID.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleAskBuffTakePacket : IPacket
	{
		public NetID BuffNetID;

		public PacketID ID
		{
			get { return PacketID.MultiBattleAskBuffTake; }
		}
	}
}
