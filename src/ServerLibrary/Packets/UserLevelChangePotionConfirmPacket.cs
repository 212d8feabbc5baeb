/*
 * Reply to a level change potion: the stack item, new level, exp, skill points, and normal ticket
 * count and seconds.
 */
namespace ServerLibrary.Packets
{
	public class UserLevelChangePotionConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType ResultCode;
		public StackInventoryItem StackInventoryItem;
		public Level Level;
		public Exp Exp;
		public int SkillPoint;
		public int NormalTicketCount;
		public int NormalTicketRemainSec;

		public PacketID ID
		{
			get { return PacketID.UserLevelChangePotionConfirm; }
		}

		/// <summary>
		/// Only code 0 counts as success; MessageIndex passes the raw code on as an int.
		/// </summary>
		public bool IsSuccess
		{
			get { return ResultCode == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)ResultCode; }
		}
	}
}
