// Stand-in for the Unity engine: AssetBundle; the file is a placeholder (read only for the
// manifest), and every asset in it is a blank placeholder named after its path (see Placeholders).
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly byte[] m_bytes;

		internal AssetBundle(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		/// <summary>A placeholder bundle, whether or not the file is there (missing art is blank).</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			return new AssetBundle(Path.GetFileName(path), File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		/// <summary>"AssetBundleManifest" gives the manifest written in the bundle file (see AssetBundleManifest).</summary>
		public Object LoadAsset(string name)
		{
			if (name == "AssetBundleManifest")
				return new AssetBundleManifest(m_bytes);
			return Placeholders.ForPath(name);
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return new AssetBundleRequest(LoadAsset(name));
		}

		/// <summary>The asset of that name and type: a placeholder of the type (a texture, a prefab...).</summary>
		public Object LoadAsset(string name, System.Type type)
		{
			return name == "AssetBundleManifest" ? LoadAsset(name) : Placeholders.ForType(name, type);
		}

		public AssetBundleRequest LoadAssetAsync(string name, System.Type type)
		{
			return new AssetBundleRequest(LoadAsset(name, type));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_destroyed = true;
		}
	}
}
