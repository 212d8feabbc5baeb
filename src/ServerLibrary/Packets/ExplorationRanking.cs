/*
 * Value type pairing a NetID with its long Score and int Contribution.
 */
namespace ServerLibrary.Packets
{
	public struct ExplorationRanking
	{
		public NetID NetID;
		public long Score;
		public int Contribution;
	}
}
