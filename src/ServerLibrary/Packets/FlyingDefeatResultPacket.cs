/*
 * Result message for a NetID at a position and Y rotation, with a flying time rate, a height, and
 * smash and long-range flags.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class FlyingDefeatResultPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public int FlyingTimeRate;
		public int FlyingHeight;
		public bool IsSmash;
		public bool IsLongRange;

		public PacketID ID
		{
			get { return PacketID.FlyingDefeatResult; }
		}
	}
}
