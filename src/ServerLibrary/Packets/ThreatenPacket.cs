/*
 * Threaten event for object NetID with a position, a Y rotation and an Index.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class ThreatenPacket : IPacket
	{
		public NetID NetID;
		public Vector3 Position;
		public float RotationY;
		public int Index;

		/// <summary>
		/// Fills every field at once, for code that builds the packet before sending it.
		/// </summary>
		public ThreatenPacket(NetID netID, Vector3 position, float rotationY, int index)
		{
			NetID = netID;
			Position = position;
			RotationY = rotationY;
			Index = index;
		}

		/// <summary>
		/// Leaves every field at its default value, to be set later.
		/// </summary>
		public ThreatenPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.Threaten; }
		}
	}
}
