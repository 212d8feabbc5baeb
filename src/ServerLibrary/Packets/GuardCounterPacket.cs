/*
 * Message giving a NetID, a position, a Y rotation and an attacker NetID; one constructor fills
 * all four, while the empty one leaves them at defaults for later assignment.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class GuardCounterPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public NetID AttackerNetID;

		public GuardCounterPacket(NetID netID, Vector3 position, float rotationY, NetID attackerNetID)
		{
			NetID = netID;
			Position = position;
			RotationY = rotationY;
			AttackerNetID = attackerNetID;
		}

		public GuardCounterPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.GuardCounter; }
		}
	}
}
