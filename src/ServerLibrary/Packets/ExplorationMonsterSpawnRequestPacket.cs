/*
 * Request sending a ZoneID together with an array of MonsterInfo entries.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationMonsterSpawnRequestPacket : AbstractRequestPacket, IPacket
	{
		public int ZoneID;
		public MonsterInfo[] MonsterInfos;

		public PacketID ID
		{
			get { return PacketID.ExplorationMonsterSpawnRequest; }
		}
	}
}
