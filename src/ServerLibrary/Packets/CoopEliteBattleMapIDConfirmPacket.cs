/*
 * Reply pairing a result code with an array of MapIDs, checked through ISuccessCheckPacket.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleMapIDConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public MapID[] MapIDs;

		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleMapIDConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Hands back the raw result value, so 0 means success.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
