/*
 * Money change of a given type, with the update amount and the total as ints.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterMoney
	{
		public MONEY_TYPE _MType;
		public int _UpdateMoney;
		public int _TotalMoney;
	}
}
