/*
 * Value struct holding a minimum and a maximum item info number.
 */
namespace Assets.Script.Engine
{
	public struct CostumePackageInfo
	{
		public int MinItemInfo;

		public int MaxItemInfo;
	}
}
