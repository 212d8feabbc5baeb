using System;
using System.IO;
using Assets.Script.Engine;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers around AssetBundleManager: the bundle of an asset path, the folders and files of
/// downloaded bundles, asset handles, scene bundles. A bundle's name is the folder of its assets
/// in lower case with ".ab" ("Characters/Warrior/body" is in "characters/warrior.ab").
/// </summary>
public static class AssetBundleUtil
{
	public const string AssetBundleExtension = ".ab";
	public const string SubAssetSeparator = "#";

	/// <summary>The platform's folder of bundles on the patch server.</summary>
	public static string PlatformFolderForAssetBundles
	{
		get
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				default:
					return "Windows";
			}
		}
	}

	public static string AssetPathToAssetBundleName(string assetPath)
	{
		int slash = assetPath.LastIndexOf('/');
		string folder = slash > 0 ? assetPath.Substring(0, slash) : assetPath;
		return folder.ToLower() + AssetBundleExtension;
	}

	/// <summary>The bundle of the parent folder ("a/b/c.ab" gives "a/b.ab"); empty at the top.</summary>
	public static string ParentDirectoryAssetBundleName(string assetBundleName)
	{
		string name = assetBundleName.EndsWith(AssetBundleExtension) ? assetBundleName.Substring(0, assetBundleName.Length - AssetBundleExtension.Length) : assetBundleName;
		int slash = name.LastIndexOf('/');
		return slash > 0 ? name.Substring(0, slash) + AssetBundleExtension : string.Empty;
	}

	public static string AssetBundleFullPath(string assetBundleName)
	{
		return AssetBundlePaths.RootFullPath + assetBundleName;
	}

	public static IAssetHandle GetAssetHandle<T>(string assetPath, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset, bool hold = false, bool releaseAssetBundleAfterExtractAsset = true, DeleteMode deleteMode = DeleteMode.Delay) where T : UnityEngine.Object
	{
		if (string.IsNullOrEmpty(assetPath))
		{
			return null;
		}
		return Engine.Instance.AssetManager.Get(assetPath, typeof(T), loadPolicy, hold, releaseAssetBundleAfterExtractAsset, deleteMode);
	}

	/// <summary>For a path "asset#sub": the handle of the asset and the name of its sub-asset (empty without one).</summary>
	public static IAssetHandle GetAssetHandleAndSubName<T>(string assetPath, out string subName, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset, bool hold = false) where T : UnityEngine.Object
	{
		int separator = assetPath.IndexOf(SubAssetSeparator, StringComparison.Ordinal);
		subName = separator >= 0 ? assetPath.Substring(separator + 1) : string.Empty;
		return GetAssetHandle<T>(separator >= 0 ? assetPath.Substring(0, separator) : assetPath, loadPolicy, hold);
	}

	public static void SafeDestroyAssetHandles(ref IAssetHandle[] handles)
	{
		if (handles == null)
		{
			return;
		}
		foreach (IAssetHandle handle in handles)
		{
			if (handle != null)
			{
				handle.Dispose();
			}
		}
		handles = null;
	}

	/// <summary>Lets the memory of assets nothing holds any more go.</summary>
	public static void FlushAssetsHeap()
	{
		GC.Collect();
	}

	/// <summary>Starts loading the bundle of a scene; null when no bundle manager is set up yet.</summary>
	public static AssetBundleLoadLevelOperation LoadLevelAssetBundle(string levelName, string addLevelName)
	{
		if (AssetBundleManager.Core == null)
		{
			return null;
		}
		return AssetBundleManager.LoadLevelAsset(true, levelName, addLevelName);
	}

	public static void LoadBootingScene()
	{
		SceneManager.LoadScene("SceneBooting");
	}

	/// <summary>"512 B", "1.5 KB", "12.3 MB", "1.2 GB".</summary>
	public static string GetBytesString(long bytes)
	{
		if (bytes < 1024)
		{
			return bytes + " B";
		}
		double value = bytes / 1024.0;
		string[] units = { "KB", "MB", "GB" };
		int unit = 0;
		while (value >= 1024.0 && unit < units.Length - 1)
		{
			value /= 1024.0;
			++unit;
		}
		return value.ToString("0.0") + " " + units[unit];
	}

	public static void CreateTempPath()
	{
		Directory.CreateDirectory(AssetBundlePaths.TempPath);
	}

	public static void DeleteTempPath()
	{
		DeleteDirectory(AssetBundlePaths.TempPath);
	}

	public static void CreateFileDirectory(string filePath)
	{
		string directory = Path.GetDirectoryName(filePath);
		if (!string.IsNullOrEmpty(directory))
		{
			Directory.CreateDirectory(directory);
		}
	}

	public static void DeleteFile(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public static void DeleteDirectory(string path)
	{
		if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
	}

	public static void DeleteAssetBundleAndHashFile(string assetBundlePath)
	{
		DeleteFile(assetBundlePath);
		DeleteFile(AssetBundlePaths.GetHashFilePath(assetBundlePath));
	}
}
