/*
 * Packet carrying a creature's net id, position and Y rotation for the blocked state.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class BlockedPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;

		public PacketID ID
		{
			get { return PacketID.Blocked; }
		}
	}
}
