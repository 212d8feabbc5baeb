/*
 * Request to start a battle on a map, with an array of UsingBless flags.
 */
namespace ServerLibrary.Packets
{
	public class BattleStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public bool[] UsingBless;

		public PacketID ID
		{
			get { return PacketID.BattleStartRequest; }
		}
	}
}
