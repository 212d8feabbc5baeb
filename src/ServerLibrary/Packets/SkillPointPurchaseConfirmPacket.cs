/*
 * Reply to buying skill points, returning the remaining skill points, the purchased skill points
 * and the Gem balance. Success is a Result of 0.
 */
namespace ServerLibrary.Packets
{
	public class SkillPointPurchaseConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int RemainSP;
		public int PurchaseSP;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.SkillPointPurchaseConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Any other code is returned unchanged.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
