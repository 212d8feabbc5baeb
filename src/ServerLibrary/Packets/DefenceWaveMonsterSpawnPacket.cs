/*
 * Spawn message giving a UnityEngine Vector3 location, a SpawnIndex and a NetID.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class DefenceWaveMonsterSpawnPacket : IPacket
	{
		public Vector3 SpawnLocation;
		public int SpawnIndex;
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.DefenceWaveMonsterSpawn; }
		}
	}
}
