/*
 * Join data for one member, holding its spawn index and CreatureInfo.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleJoinInfoPacket : IPacket
	{
		public int spawnIndex;
		public CreatureInfo Member;

		public PacketID ID
		{
			get { return PacketID.MultiBattleJoinInfo; }
		}
	}
}
