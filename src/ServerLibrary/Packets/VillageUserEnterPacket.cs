/*
 * Announces a user entering the village: creature info, state, map, match room, and a Unity
 * position and rotation.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class VillageUserEnterPacket : IPacket
	{
		public CreatureInfo PlayerInfo;
		public VillageUserState State;
		public MapID MapID;
		public int MatchRoomID;
		public Vector3 Position;
		public float Rotation;

		public PacketID ID
		{
			get { return PacketID.VillageUserEnter; }
		}
	}
}
