// Stand-in for the Unity engine: AssetBundleCreateRequest, a bundle loading from a file (done at once).
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle m_assetBundle;

		internal AssetBundleCreateRequest(AssetBundle assetBundle)
		{
			m_assetBundle = assetBundle;
			Finish();
		}

		public AssetBundle assetBundle
		{
			get { return m_assetBundle; }
		}
	}
}
