/*
 * Signals the start of defence mode, with StartTime as a long.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleDefenceStartPacket : IPacket
	{
		public long StartTime;

		public PacketID ID
		{
			get { return PacketID.MultiBattleDefenceStart; }
		}
	}
}
