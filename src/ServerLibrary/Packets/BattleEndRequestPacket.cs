/*
 * Request reporting a finished battle: the clear flag, exp and gold gained, caught monsters with
 * counts, the golden toad flag, play seconds and a BattleResult.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class BattleEndRequestPacket : AbstractRequestPacket, IPacket
	{
		/// <summary>
		/// One entry per monster class, with how many of that class were caught.
		/// </summary>
		public struct CatchMonster
		{
			public int ClassID;
			public int Count;

			public CatchMonster(int classID, int count)
			{
				ClassID = classID;
				Count = count;
			}
		}

		public bool IsStageCleared;
		public Exp WinExp;
		public CatchMonster[] CatchMonsters;
		public Gold Gold;
		public bool CatchGoldenToad;
		public int PlayTimeSec;
		public BattleResult BattleResult;

		/// <summary>
		/// The arguments come in a different order from the fields: callers pass gold before the
		/// monster array.
		/// </summary>
		public BattleEndRequestPacket(bool isStageCleared, Exp acquiredExp, Gold acquiredGold, CatchMonster[] catchMonsters, bool goldenToadCount, int playSec, BattleResult battleResult)
		{
			IsStageCleared = isStageCleared;
			WinExp = acquiredExp;
			CatchMonsters = catchMonsters;
			Gold = acquiredGold;
			CatchGoldenToad = goldenToadCount;
			PlayTimeSec = playSec;
			BattleResult = battleResult;
		}

		public BattleEndRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.BattleEndRequest; }
		}
	}
}
