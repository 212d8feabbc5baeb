/*
 * Stuck-hit event on object NetID from AttackerNetID, naming the weapon bone, the defeat type and
 * the knockdown distance as an int.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class StickedPacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;
		public WeaponBoneType WeaponBoneType;
		public DefeatType DefeatType;
		public int KnockdownDistance;

		public PacketID ID
		{
			get { return PacketID.Sticked; }
		}
	}
}
