/*
 * Packet reporting a creature's death: who died, who dealt the blow, its position and facing, how
 * it was defeated, and its creature id. ID is a property, not a field, so field-based
 * serialization leaves it out.
 */
using Assets.Script.Engine;
using UnityEngine;


namespace ServerLibrary.Packets
{
	public class DeadPacket : IPacket
	{
		public NetID			NetID;
		public NetID			AttackerNetID;
		public Vector3			Position;
		public float			RotationY;
		public DefeatType		DefeatType;
		public int				CreatureID;

		public DeadPacket(NetID netId, NetID attackerNetID, Vector3 position, float rotationY, DefeatType defeatType, int creatureID)
		{
			NetID			= netId;
			AttackerNetID	= attackerNetID;
			Position		= position;
			RotationY		= rotationY;
			DefeatType		= defeatType;
			CreatureID		= creatureID;
		}

		public DeadPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.Dead; }
		}
	}
}
