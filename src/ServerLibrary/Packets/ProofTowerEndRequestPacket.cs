/*
 * Request ending a proof tower run with a clear flag and a BattleResult.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class ProofTowerEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public bool IsClear;
		public BattleResult BattleResult;

		public PacketID ID
		{
			get { return PacketID.ProofTowerEndRequest; }
		}
	}
}
