/*
 * Gold change pair: the amount of this update and the total.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterGold
	{
		public Gold _UpdateGold;
		public Gold _TotalGold;
	}
}
