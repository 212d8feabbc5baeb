using System;

namespace Assets.Script.Engine
{
	/// <summary>Marks a string field as the paths of assets of the given type loaded with the scene.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SubAssetBundlePathAttribute : Attribute
	{
		public SubAssetBundlePathAttribute(Type assetType)
		{
			AssetType = assetType;
		}

		public Type AssetType { get; private set; }
	}
}
