using System;
using Assets.Script.Engine;

/// <summary>
/// アセットバンドルパッチのオペレーション.
/// </summary>
public abstract class AssetBundlePatchOperation : AssetBundleLoadOperation {
    /// <summary>
    /// 進捗.
    /// </summary>
    public abstract float Progress { get; }
    /// <summary>
    /// 処理しているハッシュ名.
    /// </summary>
    public abstract string CurrentName { get; }
    /// <summary>
    /// 総ダウンロード数
    /// </summary>
    public abstract int TotalCount { get; }
    /// <summary>
    /// 完了ダウンロード数
    /// </summary>
    public abstract int CompleteDownloadCount { get; }
    /// <summary>
    /// 完了展開数
    /// </summary>
    public abstract int CompleteExtractCount { get; }
    /// <summary>
    /// ダウンロードエラーコード
    /// </summary>
    public abstract DownloadErrorType ErrorCode { get; }
    /// <summary>
    /// ダウンロードの必要容量
    /// </summary>
    public abstract long NeedDownloadBytes { get; }
    /// <summary>
    /// ダウンロードしたバイト数.
    /// </summary>
    public abstract long DownloadedBytes { get; }

    /// <summary>
    /// Hides the virtual base RequestAbort with a new abstract method; it is not an override.
    /// </summary>
    public abstract void RequestAbort();
}
