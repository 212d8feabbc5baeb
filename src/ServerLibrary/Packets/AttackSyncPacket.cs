/*
 * Packet syncing a creature's position, input rotation and move-requested flag during an attack.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class AttackSyncPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float InputRotationY;
		public bool MoveRequested;

		public PacketID ID
		{
			get { return PacketID.AttackSync; }
		}
	}
}
