/*
 * Message giving a NetID with its position and Y rotation; the three-argument constructor sets all
 * of them, and the empty one leaves defaults.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class GroggySkillFailPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;

		public GroggySkillFailPacket(NetID netID, Vector3 position, float rotationY)
		{
			NetID = netID;
			Position = position;
			RotationY = rotationY;
		}

		public GroggySkillFailPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.GroggySkillFail; }
		}
	}
}
