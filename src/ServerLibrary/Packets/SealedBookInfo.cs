/*
 * Holds the data for one sealed book: its ID, its socket count, the type of each socket and the
 * stones set in them.
 */
namespace ServerLibrary.Packets
{
	public class SealedBookInfo
	{
		public int SealedBookID;
		public int SealedBookSocketCount;
		public int[] SealedBookSocketType;
		public StackItemTableID[] SealedBookStones;
	}
}
