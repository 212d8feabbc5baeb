namespace EquipmentScript
{
	/// <summary>Names of equipment parts assets.</summary>
	public static class PartsUtil
	{
		public const string LodSuffix = "_lod";

		/// <summary>The LOD version of a parts asset: the name with "_lod" before its extension.</summary>
		public static string AssetNameToLodAssetName(string assetName)
		{
			if (string.IsNullOrEmpty(assetName) || assetName.EndsWith(LodSuffix))
				return assetName;
			int dot = assetName.LastIndexOf('.');
			int slash = assetName.LastIndexOf('/');
			if (dot > slash)
				return assetName.Substring(0, dot) + LodSuffix + assetName.Substring(dot);
			return assetName + LodSuffix;
		}
	}
}
