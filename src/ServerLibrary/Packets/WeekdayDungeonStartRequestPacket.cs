/*
 * Asks to start a weekday dungeon on a map, with an array of bless flags.
 */
namespace ServerLibrary.Packets
{
	public class WeekdayDungeonStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public bool[] UsingBless;

		public PacketID ID
		{
			get { return PacketID.WeekdayDungeonStartRequest; }
		}
	}
}
