/*
 * Message tagged InTheAir for one networked object. It carries a Unity position, a Y rotation, a
 * lifetime, an attacker NetID and a height offset.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class InTheAirPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public float LifeTime;
		public NetID AttackerNetID;
		public float HeightOffset;

		public InTheAirPacket(NetID netID, Vector3 position, float rotationY, float lifeTime, NetID attackerNetID, float heightOffset)
		{
			NetID = netID;
			Position = position;
			RotationY = rotationY;
			LifeTime = lifeTime;
			AttackerNetID = attackerNetID;
			HeightOffset = heightOffset;
		}

		/// <summary>
		/// Leaves every field at its default, so Position is the zero vector and every float is
		/// zero.
		/// </summary>
		public InTheAirPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.InTheAir; }
		}
	}
}
