/*
 * Turn event for object NetID, with its Unity position, its Y rotation and its TurnType.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class TurnPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public TurnType TurnType;

		public PacketID ID
		{
			get { return PacketID.Turn; }
		}
	}
}
