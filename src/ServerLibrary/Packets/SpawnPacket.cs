/*
 * Spawn event for object NetID, giving its position as a Unity Vector3, its Y rotation, its HP and
 * its respawn count.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class SpawnPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public int HP;
		public int RespawnCount;

		public PacketID ID
		{
			get { return PacketID.Spawn; }
		}
	}
}
