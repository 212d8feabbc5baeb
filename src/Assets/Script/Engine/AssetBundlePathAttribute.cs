using System;

namespace Assets.Script.Engine
{
	/// <summary>Marks a string field as the path of an asset of the given type in the asset bundles.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class AssetBundlePathAttribute : Attribute
	{
		public AssetBundlePathAttribute(Type assetType)
		{
			AssetType = assetType;
		}

		public Type AssetType { get; private set; }
	}
}
