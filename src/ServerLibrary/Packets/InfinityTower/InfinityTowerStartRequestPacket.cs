/*
 * Request tagged InfinityTowerStartRequest that picks a tower level as a signed byte (-128 to 127)
 * and supplies an array of UsingBless flags.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public sbyte InfinityTowerLevel;
		public bool[] UsingBless;

		public PacketID ID
		{
			get { return PacketID.InfinityTowerStartRequest; }
		}
	}
}
