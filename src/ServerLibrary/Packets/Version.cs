/*
 * Pairs the Execute string with the Data number as one version value.
 */
namespace ServerLibrary.Packets
{
	public partial struct Version
	{
		public string Execute;
		public int Data;
	}
}
