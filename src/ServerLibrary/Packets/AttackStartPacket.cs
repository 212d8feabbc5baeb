/*
 * Packet starting an attack. It carries the attacker's position and facing, its attack type, skill
 * and hit indexes, a target net id, dash and teleport flags, and a random seed.
 */
using Assets.Script.Engine;
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class AttackStartPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public bool MoveRequested;
		public AttackType AttackType;
		public int SkillIndex;
		public int HitIndex;
		public NetID TargetNetID;
		public bool DashForAttack;
		public int DashTimeForAttack;
		public bool IsTeleport;
		public int RandomSeed;

		public PacketID ID
		{
			get { return PacketID.AttackStart; }
		}
	}
}
