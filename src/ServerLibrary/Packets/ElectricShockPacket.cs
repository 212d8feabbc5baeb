/*
 * Message naming a NetID with its position and Y rotation, plus origin and attacker NetIDs, a
 * Depth, and a MaintainTime paired with the UseMaintainTime flag.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class ElectricShockPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public NetID OriginNetID;
		public NetID AttackerNetID;
		public int Depth;
		public bool UseMaintainTime;
		public long MaintainTime;

		public PacketID ID
		{
			get { return PacketID.ElectricShock; }
		}
	}
}
