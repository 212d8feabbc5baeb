// Stand-in for the Unity engine: AssetBundleRequest, an asset loading from a bundle (done at once).
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object m_asset;

		internal AssetBundleRequest(Object asset)
		{
			m_asset = asset;
			Finish();
		}

		public Object asset
		{
			get { return m_asset; }
		}
	}
}
