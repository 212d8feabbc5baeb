/*
 * Gem change pair: the amount of this update and the total.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterGem
	{
		public Gem _UpdateGem;
		public Gem _TotalGem;
	}
}
