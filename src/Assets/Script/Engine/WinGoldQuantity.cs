using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>The gold a map gives for each kind of kill and for a treasure box; none without map info.</summary>
	public class WinGoldQuantity
	{
		public WinGoldQuantity()
			: this(0, 0, 0, 0, 0)
		{
		}

		public WinGoldQuantity(int monsterGold, int semiGold, int bossGold, int toadGold, int boxGold)
		{
			MonsterGold = new Gold(monsterGold);
			SemiGold = new Gold(semiGold);
			BossGold = new Gold(bossGold);
			ToadGold = new Gold(toadGold);
			BoxGold = new Gold(boxGold);
		}

		public Gold MonsterGold { get; private set; }
		public Gold SemiGold { get; private set; }
		public Gold BossGold { get; private set; }
		public Gold ToadGold { get; private set; }
		public Gold BoxGold { get; private set; }
	}
}
