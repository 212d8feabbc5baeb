/*
 * Requests a socket change on the book TargetBookID at TargetPos, which is given as a Unity
 * Vector3.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class SealedBookSocketChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public int TargetBookID;
		public Vector3 TargetPos;

		public PacketID ID
		{
			get { return PacketID.SealedBookSocketChangeRequest; }
		}
	}
}
