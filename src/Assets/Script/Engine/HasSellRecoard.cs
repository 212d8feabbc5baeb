/*
 * Whether there is a sell record: Yes is 0 and No is 1.
 */
namespace Assets.Script.Engine
{
	public enum HasSellRecoard
	{
		Yes,
		No
	}
}
