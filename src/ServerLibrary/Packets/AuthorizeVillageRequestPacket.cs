/*
 * Request to enter a village, carrying the user, its instant key, the village id, and a position
 * with Y rotation.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class AuthorizeVillageRequestPacket : IPacket
	{
		public UserID UserID;
		public long InstantKey;
		public int VillageID;
		public Vector3 Position;
		public float RotationY;

		public AuthorizeVillageRequestPacket(UserID userID, long instantKey, int villageID, Vector3 position, float rotationY)
		{
			UserID = userID;
			InstantKey = instantKey;
			VillageID = villageID;
			Position = position;
			RotationY = rotationY;
		}

		/// <summary>
		/// Needed alongside the full constructor, which would otherwise leave the type without a
		/// parameterless one.
		/// </summary>
		public AuthorizeVillageRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.AuthorizeVillageRequest; }
		}
	}
}
