/*
 * Carries one village user state. The constructor taking a state sets it; the other leaves the
 * default.
 */
namespace ServerLibrary.Packets
{
	public class VillageChangeUserStatePacket : IPacket
	{
		public VillageUserState State;

		public VillageChangeUserStatePacket(VillageUserState state)
		{
			State = state;
		}

		public VillageChangeUserStatePacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.VillageChangeUserState; }
		}
	}
}
