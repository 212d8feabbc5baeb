// Stand-in for the Unity engine: AssetBundleManifest, the list of bundles with their hashes and
// dependencies. The manifest bundle file is read as UTF-8 text, one bundle a line:
//   <bundle name> <hash: 32 hex digits> [<dependency> ...]   (all its dependencies)
// Anything else (an empty or binary file) gives an empty manifest.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class AssetBundleManifest : Object
	{
		readonly List<string> m_names = new List<string>();
		readonly Dictionary<string, Hash128> m_hashes = new Dictionary<string, Hash128>();
		readonly Dictionary<string, string[]> m_dependencies = new Dictionary<string, string[]>();

		internal AssetBundleManifest(byte[] bytes)
		{
			name = "AssetBundleManifest";
			foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
			{
				string[] cells = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				if (cells.Length < 2 || !IsHash(cells[1]) || m_hashes.ContainsKey(cells[0]))
					continue;
				m_names.Add(cells[0]);
				m_hashes[cells[0]] = Hash128.Parse(cells[1]);
				string[] dependencies = new string[cells.Length - 2];
				Array.Copy(cells, 2, dependencies, 0, dependencies.Length);
				m_dependencies[cells[0]] = dependencies;
			}
		}

		static bool IsHash(string s)
		{
			if (s.Length != 32)
				return false;
			foreach (char c in s)
				if (!Uri.IsHexDigit(c))
					return false;
			return true;
		}

		public string[] GetAllAssetBundles()
		{
			return m_names.ToArray();
		}

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			Hash128 hash;
			m_hashes.TryGetValue(assetBundleName, out hash);
			return hash;
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			string[] dependencies;
			return m_dependencies.TryGetValue(assetBundleName, out dependencies) ? (string[])dependencies.Clone() : new string[0];
		}
	}
}
