/*
 * Retreat event for a NetID, with a Unity Vector3 position and two Y rotations.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class RetreatPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public float RetreatRotationY;

		public PacketID ID
		{
			get { return PacketID.Retreat; }
		}
	}
}
