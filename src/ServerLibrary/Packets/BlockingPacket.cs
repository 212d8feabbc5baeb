/*
 * Packet carrying a creature's net id, position and Y rotation for the blocking state.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class BlockingPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;

		public PacketID ID
		{
			get { return PacketID.Blocking; }
		}
	}
}
