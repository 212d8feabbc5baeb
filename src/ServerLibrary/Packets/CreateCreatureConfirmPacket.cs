/*
 * Reply to creature creation with a result code, a CreatureInfo, the remaining Gold and mailbox
 * entries.
 */
namespace ServerLibrary.Packets
{
	public class CreateCreatureConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public CreatureInfo CreatureInfo;
		public Gold RemainGold;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.CreateCreatureConfirm; }
		}

		/// <summary>
		/// True only for result 0; other codes reach MessageIndex as plain integers.
		/// </summary>
		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
