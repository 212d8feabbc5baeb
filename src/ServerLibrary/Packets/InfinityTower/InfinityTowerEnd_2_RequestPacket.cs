/*
 * Request tagged InfinityTowerEnd_2_Request with the same four fields as
 * InfinityTowerEndRequestPacket, plus a constructor that fills all of them.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerEnd_2_RequestPacket : AbstractRequestPacket, IPacket
	{
		public int Stage;
		public int PlayTimeMillisecond;
		public BattleResult BattleResult;
		public bool Canceled;

		/// <summary>
		/// The parameter order differs from the field order: canceled comes before battleResult.
		/// </summary>
		public InfinityTowerEnd_2_RequestPacket(int stage, int playTimeMillisecond, bool canceled, BattleResult battleResult)
		{
			Stage = stage;
			PlayTimeMillisecond = playTimeMillisecond;
			Canceled = canceled;
			BattleResult = battleResult;
		}

		/// <summary>
		/// Leaves every field at its default, so BattleResult stays unset until it is assigned.
		/// </summary>
		public InfinityTowerEnd_2_RequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.InfinityTowerEnd_2_Request; }
		}
	}
}
