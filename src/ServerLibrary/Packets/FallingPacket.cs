/*
 * Message giving a NetID, a Vector3 position, an int Direction and an attacker NetID.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class FallingPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public int Direction;
		public NetID AttackerNetID;

		public PacketID ID
		{
			get { return PacketID.Falling; }
		}
	}
}
