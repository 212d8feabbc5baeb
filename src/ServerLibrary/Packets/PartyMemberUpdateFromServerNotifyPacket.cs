/*
 * Server notice with a member's CreatureInfo and an update reason.
 */
namespace ServerLibrary.Packets
{
	public class PartyMemberUpdateFromServerNotifyPacket : IPacket
	{
		public CreatureInfo Member;
		/// <summary>
		/// Internal access means code outside this assembly cannot read or set the reason.
		/// </summary>
		internal PartyMemberUpdateReason Reason;

		public PacketID ID
		{
			get { return PacketID.PartyMemberUpdateFromServerNotify; }
		}
	}
}
