/*
 * Packet for a deep-sleep event on a creature, with its position, its facing and the attacker's
 * id; the empty constructor allows reflective creation.
 */
using UnityEngine;


namespace ServerLibrary.Packets
{
	public class DeepSleepPacket : IPacket
	{
		public NetID		NetID;
		public Vector3		Position;
		public float		RotationY;
		public NetID		AttackerNetID;

		public DeepSleepPacket()
		{ }

		public DeepSleepPacket(NetID netID, Vector3 position, float rotationY, NetID attackerNetID)
		{
			NetID			= netID;
			Position		= position;
			RotationY		= rotationY;
			AttackerNetID	= attackerNetID;
		}

		public PacketID ID
		{
			get { return PacketID.DeepSleep; }
		}
	}
}
