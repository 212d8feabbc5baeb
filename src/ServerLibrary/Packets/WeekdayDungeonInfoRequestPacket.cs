/*
 * Request for weekday dungeon info, with no fields of its own.
 */
namespace ServerLibrary.Packets
{
	public class WeekdayDungeonInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.WeekdayDungeonInfoRequest; }
		}
	}
}
