/// <summary>
/// アセットバンドルのパス関係.
/// </summary>
public static class AssetBundlePaths {
	public const string RootPath = "/AssetBundles/";

    /// <summary>
    /// Must run before the three properties are read, since they are null until then. DownloadURL
    /// joins the patch server URL, RootPath and the platform folder, and ends with a slash.
    /// </summary>
    public static void Init() {
        TempPath = UnityEngine.Application.temporaryCachePath + "/Temp/";
        DownloadURL = Config.PatchServerURL + RootPath + AssetBundleUtil.PlatformFolderForAssetBundles + "/";
        RootFullPath = UnityEngine.Application.persistentDataPath + RootPath;
    }

    public static string GetHashFilePath( string assetBundlePath ) {
        // The hash file sits beside its bundle: a bundle at X gets X.hash.
        return assetBundlePath + ".hash";
    }

    /// <summary>
    /// 一時的なディレクトリ.一時的へのダウンロード、展開などに使われる.
    /// "Application.temporaryCachePath" で始まるディレクトリのハズ
    /// </summary>
    public static string TempPath { get;private set; }
    /// <summary>
    /// 配信先ディレクトリ.
    /// </summary>
    public static string DownloadURL { get; private set; }

    /// <summary>
    /// アセットバンドルのルート.
    /// </summary>
    public static string RootFullPath { get; private set; }
}
