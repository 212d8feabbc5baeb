/*
 * Reply tagged TopRankerCreatureInfoConfirm that holds a success flag and a single CreatureInfo.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class TopRankerCreatureInfoConfirmPacket : IPacket
	{
		public bool Success;
		public CreatureInfo CreatureInfo;

		public PacketID ID
		{
			get { return PacketID.TopRankerCreatureInfoConfirm; }
		}
	}
}
