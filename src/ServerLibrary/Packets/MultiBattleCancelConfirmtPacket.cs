/*
 * Answer to a multi battle cancel request, with RestSeconds.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleCancelConfirmtPacket : IPacket, ISuccessCheckPacket
	{
		public bool Success;
		public int RestSeconds;

		public PacketID ID
		{
			get { return PacketID.MultiBattleCancelConfirm; }
		}

		public bool IsSuccess
		{
			get { return Success; }
		}

		/// <summary>
		/// Always 0, so no result code is exposed; only Success decides IsSuccess.
		/// </summary>
		public int MessageIndex
		{
			get { return 0; }
		}
	}
}
