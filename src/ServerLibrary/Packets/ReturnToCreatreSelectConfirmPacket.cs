/*
 * Success-check reply driven by a bool instead of a result enum.
 */
namespace ServerLibrary.Packets
{
	public class ReturnToCreatreSelectConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.ReturnToCreatureSelectConfirm; }
		}

		public bool IsSuccess
		{
			get { return Success; }
		}

		public int MessageIndex
		{
			// Always 0, whether or not Success is set.
			get { return 0; }
		}
	}
}
