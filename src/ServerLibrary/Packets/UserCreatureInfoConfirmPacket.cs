/*
 * Reply with one character's info and its ranking info, plus a success flag.
 */
namespace ServerLibrary.Packets
{
	public class UserCreatureInfoConfirmPacket : IPacket
	{
		public bool Success;
		public CreatureInfo CreatureInfo;
		public CreatureRankingInfo CreatureRankingInfo;

		public PacketID ID
		{
			get { return PacketID.UserCreatureInfoConfirm; }
		}
	}
}
