/*
 * Downloads a list of asset bundles through two RetryWebDownload slots working in parallel. It
 * then waits for every slot to finish extracting before reporting success. The caller polls Update
 * each frame, and Update dispatches on m_state. Each handler returns true while work continues and
 * false once a terminal state (Success, Error or Abort) is reached. Progress and DownloadedBytes
 * add the sizes of finished bundles to the partial bytes reported by busy slots. A temp directory
 * is created in the constructor and deleted on each terminal path, and RequestAbort can interrupt
 * at any point by asking both slots to stop.
 */
using UnityEngine;
using Assets.Script.Engine;

public class AssetBundlePatchOperationFull : AssetBundlePatchOperation
{
    /// <summary>
    /// Number of bundles downloaded at once; every per-slot array below is sized by it.
    /// </summary>
    private const int MultipleDownloadsCount = 2;
    private readonly string m_baseDownloadingUrl;
    private readonly string[] m_assetBundleNames;

    /// <summary>
    /// Expected total size of all bundles, used as the denominator of Progress.
    /// </summary>
    private readonly long m_needDownloadBytes;
    private readonly AssetBundleManagerCore m_core;

    /// <summary>
    /// Per-slot state, all indexed the same way: the downloader, the bytes it has fetched so far,
    /// and the file size of the bundle it is working on.
    /// </summary>
    private RetryWebDownload[] m_currentDownloads = new RetryWebDownload[MultipleDownloadsCount];
    private long[] m_currentDownloadBytes = new long[MultipleDownloadsCount];
    private long[] m_currentNeedDownloadBytes = new long[MultipleDownloadsCount];
    /// <summary>
    /// Sum of the file sizes of bundles already finished; DownloadedBytes adds the in-flight slots
    /// on top of it.
    /// </summary>
    private long m_completeDownloadBytes;

    /// <summary>
    /// Index of the next name in m_assetBundleNames to hand to an idle slot.
    /// </summary>
    private int m_current;
    private int m_completed;
    /// <summary>
    /// Name of the most recently started bundle, shown as CurrentName and set to "Complete" once
    /// all downloads finish.
    /// </summary>
    private string m_currentAssetBundleName;
    private string m_error;
    private DownloadErrorType m_errorCodeType;

    private State m_state;

    private enum State
    {
        WaitDownload,
        WaitExtractEnd,
        Success,
        Error,
        RequestAbort,
        Abort,
    }

    /// <summary>
    /// Shared by every slot, so CompleteExtractCount counts extractions across both downloaders.
    /// </summary>
    private readonly CompleteExtractCounter m_completeExtractCounter = new CompleteExtractCounter();
        
    public AssetBundlePatchOperationFull(string baseDownloadingUrl, string[] assetBundleNames, long needDownloadBytes, AssetBundleManagerCore core, WWWQuery wwwQuery = null)
    {
        for (int i = 0; i < MultipleDownloadsCount; ++i)
        {
            m_currentDownloads[i] = new RetryWebDownload(wwwQuery, m_completeExtractCounter);
        }

        m_baseDownloadingUrl = baseDownloadingUrl;
        m_assetBundleNames = assetBundleNames;
        m_needDownloadBytes = needDownloadBytes;
        m_core = core;
        m_current = 0;
        m_completed = 0;
        m_completeDownloadBytes = 0;
        m_errorCodeType = DownloadErrorType.None;
        m_state = State.WaitDownload;
        AssetBundleUtil.CreateTempPath();
    }

    /// <summary>
    /// Any state not listed, including the terminal ones, returns false so the caller stops
    /// polling.
    /// </summary>
    public override bool Update()
    {
        switch (m_state)
        {
            case State.WaitDownload:
                return UpdateWaitDownload();
            case State.WaitExtractEnd:
                return UpdateWaitExtractEnd();
            case State.RequestAbort:
                return UpdateRequestAbort();
        }
        return false;
    }

    private bool UpdateWaitDownload()
    {
        // Each pass either hands an idle slot the next bundle or advances a busy one, so two
        // bundles are in flight until the list runs out; after that, idle slots stay idle.
        for (int i = 0; i < MultipleDownloadsCount; ++i)
        {
            if (m_currentDownloads[i].IsIdle)
            {
                if (m_current < m_assetBundleNames.Length)
                {
                    m_currentAssetBundleName = m_assetBundleNames[m_current++];

                    string url = m_baseDownloadingUrl + m_currentAssetBundleName;
                    // The manifest hash and the file info's CRC and size are passed to the slot's
                    // download along with the URL.
                    Hash128 hash = m_core.AssetBundleManifestObject.GetAssetBundleHash(m_currentAssetBundleName);
                    AssetBundleFileInfo fileInfo = m_core.AssetBundleFileInfos.Get(m_currentAssetBundleName);
                    // A bundle missing from the file info table ends the whole operation at once
                    // with NoFileInfo.
                    if (fileInfo == null)
                    {
                        m_error = string.Format("AssetBundle FileInfo NotExist. File:{0}", m_currentAssetBundleName);
                        Debug.LogError(m_error);
                        m_errorCodeType = DownloadErrorType.NoFileInfo;
                        Error();
                        return false;
                    }

                    m_currentNeedDownloadBytes[i] = fileInfo.FileSize;
                    m_currentDownloads[i].Download(url, m_currentAssetBundleName, hash, fileInfo.CRC, fileInfo.FileSize);
                }
            }
            else
            {
                m_currentDownloads[i].Update();
                // Partial bytes are refreshed every frame so DownloadedBytes and Progress move
                // while a file is still arriving.
                m_currentDownloadBytes[i] = m_currentDownloads[i].GetDownloadBytes(m_currentNeedDownloadBytes[i]);
                // An error from any one slot ends the operation, taking that slot's error type.
                if (!string.IsNullOrEmpty(m_currentDownloads[i].ErrorMsg))
                {
                    m_error = string.Format("AssetBundle Downlaod Error File:{0} Error:{1}", m_currentAssetBundleName, m_currentDownloads[i].ErrorMsg);
                    m_errorCodeType = m_currentDownloads[i].ErrorType;
                    Error();
                    return false;
                }

                if (m_currentDownloads[i].IsDone)
                {
                    m_completed++;
                    // The finished file's full size moves into the completed total and the slot's
                    // partial count is zeroed, so the bundle is not counted twice in
                    // DownloadedBytes.
                    m_completeDownloadBytes += m_currentNeedDownloadBytes[i];
                    m_currentDownloads[i].Idle();
                    m_currentDownloadBytes[i] = 0;
                    m_currentNeedDownloadBytes[i] = 0;

                    // Completion is judged by the completed count, not by m_current, so the
                    // operation waits for the last in-flight slot. With 5 names, m_current reaches
                    // 5 while one slot is still busy, and extraction is requested only when
                    // m_completed reaches 5.
                    if (m_completed >= m_assetBundleNames.Length)
                    {
                        RequestExtractDone();
                        Util.DevLog("********* DOWNLOAD DONE *********");
                        m_currentAssetBundleName = "Complete";
                        m_state = State.WaitExtractEnd;
                        return true;
                    }
                }                
            }
        }

        return true;
    }

    /// <summary>
    /// Tells each slot that no more downloads follow so it can finish extracting;
    /// UpdateWaitExtractEnd then waits on ExtractIsEnd.
    /// </summary>
    private void RequestExtractDone()
    {
        for (int i = 0; i < MultipleDownloadsCount; ++i)
        {
            m_currentDownloads[i].RequestExtractEnd();
        }
    }

    private bool UpdateWaitExtractEnd()
    {
        // Stays in this state until every slot reports that its extraction has ended.
        for (int i = 0; i < MultipleDownloadsCount; ++i)
        {
            if (!m_currentDownloads[i].ExtractIsEnd)
            {
                return true;
            }
        }

        Util.DevLog("********* EXTRACT DONE *********");

        Success();
        return false;
    }

    private void Success()
    {
        AssetBundleUtil.DeleteTempPath();

        m_state = State.Success;
    }

    private void Error()
    {
        AssetBundleUtil.DeleteTempPath();
        
        m_state = State.Error;
    }

    private void CheckTotalDownloadBytes()
    {
        if (m_completeDownloadBytes != m_needDownloadBytes)
        {
            Debug.LogError(string.Format("Total Download bytes is different. expected {0} bytes but {1} bytes", m_needDownloadBytes, m_completeDownloadBytes));
        }
    }

    public override bool IsDone()
    {
        return m_state == State.Success || m_state == State.Error || m_state == State.Abort;
    }

    public override float Progress
    {
        // total가 커지면 int가 넘어가기때문에 long으로 두고 그것을 float로 바꿔주기위해서는 *10000을 한번 해준다.
        get
        {
            // DownloadedBytes 1,234,567 of 5,000,000 gives 12,345,670,000 / 5,000,000 = 2469,
            // returned as 0.2469.
            long afterPercent = (DownloadedBytes * 10000) / m_needDownloadBytes;
            return afterPercent / 10000.0f;
        }
    }

    public override string CurrentName
    {
        get
        {
            return m_currentAssetBundleName;
        }
    }

    public override int TotalCount
    {
        get { return m_assetBundleNames.Length; }
    }

    public override int CompleteDownloadCount
    {
        get { return m_completed; }
    }

    public override int CompleteExtractCount
    {
        get { return m_completeExtractCounter.m_count; }
    }

    public override long NeedDownloadBytes
    {
        get { return m_needDownloadBytes; }
    }

    public override long DownloadedBytes
    {
        get
        {
            long total = m_completeDownloadBytes;
            for (int i = 0; i < MultipleDownloadsCount; ++i)
            {
                total += m_currentDownloadBytes[i];
            }
            return total;
        }
    }

    public override DownloadErrorType ErrorCode
    {
        get
        {
            return m_errorCodeType;
        }
    }

    /// <summary>
    /// Switches to RequestAbort right away; Update then keeps returning true until every slot
    /// reports IsAbort.
    /// </summary>
    public override void RequestAbort()
    {
        for (int i = 0; i < MultipleDownloadsCount; ++i)
        {
            m_currentDownloads[i].RequestAbort();
        }

        m_state = State.RequestAbort;
    }

    private bool UpdateRequestAbort()
    {
        for (int i = 0; i < MultipleDownloadsCount; ++i)
        {
            if (!m_currentDownloads[i].IsAbort)
            {
                return true;
            }
        }

        // The temp directory is removed only after all slots have stopped.
        AssetBundleUtil.DeleteTempPath();
        m_state = State.Abort;
        return false;
    }
}
