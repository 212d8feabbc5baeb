/*
 * Reply to equipping a title, with a plain int result and the ID of the title now equipped.
 */
namespace ServerLibrary.Packets
{
	public class TitleEquipConfirmPacket : IPacket
	{
		public int TitleEquipResult;
		public int CurrentTitleTableID;

		public PacketID ID
		{
			get { return PacketID.TitleEquipConfirm; }
		}
	}
}
