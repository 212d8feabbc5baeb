/*
 * Free-for-all start data with total damage, user count and seconds already elapsed.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleFreeForAllStartPacket : IPacket
	{
		public long TotalDamage;
		public int UserCount;
		public int ElapsedSec;

		public PacketID ID
		{
			get { return PacketID.MultiBattleFreeForAllStart; }
		}
	}
}
