/*
 * Wraps a WWW request in a retry state machine that the caller advances by calling Update each
 * frame. A request that errors, or whose progress stalls for over ten seconds, is retried after a
 * five second wait. Once four attempts have failed and a WWWQuery is set, the query is asked
 * whether to retry, and its confirmation restarts every pooled instance waiting on that question.
 * With a query that does not allow carrier data, no request is made on a carrier network until the
 * query confirms or the device moves to a local network. Each instance joins the static retryPool
 * when built and leaves it in Dispose.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Script.Engine;

public class RetryWWW : IDisposable
{
    /// <summary>
    /// Attempts made before asking the query; without a query, retries never stop.
    /// </summary>
    private const int TryCountLimitWithoutQuery = 4;
    private const float WaitTimeLimit = 5f;
    /// <summary>
    /// Seconds, measured in unscaled time, that progress may stay unchanged before the attempt
    /// counts as failed.
    /// </summary>
    private const float SameProgressWaitTimeLimit = 10f;

    protected enum State
    {
        WWWCreated,
        WaitRetry,
        WaitQueryRetry,
        WaitAllowCarrierData,
        Done,
    }

    protected string m_url;
    private readonly WWWQuery m_wwwQuery;

    private bool m_queryRetry;
    private bool m_queryAllowCarrierData;

    protected WWW m_www;
    protected int m_tryCountWithoutQuery;
    private float m_waitTime;

    private float m_sameProgressTime;
    private float m_prevProgress;

    protected State m_state;
    /// <summary>
    /// Every live instance, so one confirmation can restart all instances waiting for a query
    /// retry; Dispose must be called to remove an instance.
    /// </summary>
    public static List<RetryWWW> retryPool = new List<RetryWWW>();
    /// <summary>
    /// Last URL whose request reported an error, shared across all instances.
    /// </summary>
    public static string lastErrorOccuredUrl = string.Empty;

    public RetryWWW(string url, WWWQuery wwwQeury = null)
        : this(wwwQeury)
    {
        m_url = url;
        StartWWWCreated();
    }

    /// <summary>
    /// Registers in the pool but sets no URL and starts no request; the public constructor does
    /// both.
    /// </summary>
    protected RetryWWW(WWWQuery wwwQeury = null)
    {
        m_tryCountWithoutQuery = 0;
        m_wwwQuery = wwwQeury;
        retryPool.Add(this);
    }

    /// <summary>
    /// Waiting states report 0 and Done reports 1, so m_www is read only in WWWCreated.
    /// </summary>
    public float progress
    {
        get
        {
            if( m_state == State.WaitRetry )
            {
                return 0f;
            }
            if( m_state == State.WaitQueryRetry )
            {
                return 0f;
            }
            if( m_state == State.Done )
            {
                return 1f;
            }
            // In WaitAllowCarrierData before any attempt, m_www is still null, so report 0.
            if( m_state == State.WaitAllowCarrierData )
            {
                return 0f;
            }
            return m_www.progress;
        }
    }

    /// <summary>
    /// WaitQueryRetry and Done do nothing here; WaitQueryRetry is left only through the query's
    /// callback.
    /// </summary>
    public void Update()
    {
        switch( m_state )
        {
        case State.WWWCreated:
            UpdateWWWCreated();
            break;
        case State.WaitRetry:
            UpdateWaitRetry();
            break;
        case State.WaitQueryRetry:
            break;
        case State.WaitAllowCarrierData:
            UpdateWaitAllowCarrierData();
            break;
        case State.Done:
            break;
        }
    }

    /// <summary>
    /// Checks the carrier-data rule first, so this can end in WaitAllowCarrierData instead of a new
    /// request. Otherwise the old WWW is disposed, a new one is made, the stall timer is reset and
    /// the attempt is counted.
    /// </summary>
    protected void StartWWWCreated()
    {
        if( StartWaitAllowCarrierData() )
        {
            return;
        }
        DestroyWWW();
        CreateWWW();
        m_state = State.WWWCreated;
        m_sameProgressTime = 0f;
        m_prevProgress = 0f;
        // After the fourth creation the count is 4, so the next failure asks the query instead of
        // waiting.
        m_tryCountWithoutQuery++;
    }

    private void StartWaitRetry()
    {
        m_waitTime = 0;
        m_state = State.WaitRetry;
    }

    private void StartWaitQueryRetry()
    {
        m_state = State.WaitQueryRetry;
        // Resetting the count gives four fresh attempts after the query confirms.
        m_tryCountWithoutQuery = 0;
        QueryRetry();
    }

    private void StartDone()
    {
        m_state = State.Done;
        SaveToFile();
    }

    protected virtual void SaveToFile()
    {
    }

    /// <summary>
    /// Returns false, allowing the request, when there is no query, the query already allows
    /// carrier data, or the device is not on a carrier network.
    /// </summary>
    protected bool StartWaitAllowCarrierData()
    {
        if( m_wwwQuery == null )
        {
            return false;
        }
        if( m_wwwQuery.AllowCarrierData )
        {
            return false;
        }
        if( Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork )
        {
            return false;
        }
        m_state = State.WaitAllowCarrierData;
        QueryAllowCarrierData();
        return true;
    }
    
    private void UpdateWWWCreated()
    {
        if( !string.IsNullOrEmpty( m_www.error ) )
        {
            Debug.LogErrorFormat("RetryWWW error. url: {0}, error: {1}", m_url, m_www.error);
            lastErrorOccuredUrl = m_url;
            StartWaitOrQueryRetry();
            return;
        }

        if( m_www.isDone && string.IsNullOrEmpty( m_www.error ) )
        {
            StartDone();
            return;
        }

        // Progress is compared every frame, and any change restarts the stall timer.
        if(m_prevProgress == m_www.progress)
        {
            m_sameProgressTime += Time.unscaledDeltaTime;
            if(m_sameProgressTime > SameProgressWaitTimeLimit)
            {
                StartWaitOrQueryRetry();
            }
        }
        else
        {
            m_prevProgress = m_www.progress;
            m_sameProgressTime = 0;
        }
    }

    private void StartWaitOrQueryRetry()
    {
        // Attempts 1 to 3 failing leave counts 1 to 3 and lead to a timed wait; the fourth
        // failure, at count 4, asks the query. Without a query, every failure waits and retries.
        if (m_tryCountWithoutQuery < TryCountLimitWithoutQuery || m_wwwQuery == null)
        {
            StartWaitRetry();
        }
        else
        {
            StartWaitQueryRetry();
        }
    }

    private void UpdateWaitRetry()
    {
        m_waitTime += Time.unscaledDeltaTime;
        if( m_waitTime > WaitTimeLimit )
        {
            StartWWWCreated();
        }
    }

    private void UpdateWaitAllowCarrierData()
    {
        // Acts only after the question has been sent; if the device switches to a local network,
        // the pending query is closed and the request starts without an answer.
        if( !m_queryAllowCarrierData )
        {
            return;
        }
        bool allow = m_wwwQuery != null && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        if( allow )
        {
            m_queryAllowCarrierData = false;
            m_wwwQuery.Close();
            StartWWWCreated();
        }
    }

    protected virtual void CreateWWW()
    {
        m_www = new WWW(m_url);
    }

    private void DestroyWWW()
    {
        if( m_www != null )
        {
            m_www.Dispose();
            m_www = null;
        }
    }

    private void QueryRetry()
    {
        if( m_wwwQuery == null )
        {
            return;
        }
        if( m_queryRetry )
        {
            return;
        }
        // The query is told whether the last error was a CRC mismatch; m_queryRetry keeps the
        // question from being asked twice.
        DownloadErrorType type = IsCrcError ? DownloadErrorType.CRC_Error : DownloadErrorType.OtherRetryQueryNeeds;
        m_wwwQuery.QueryRetry(m_url, type, ConfirmRetry);
        m_queryRetry = true;
    }

    /// <summary>
    /// Does nothing unless this instance has an open question and is still waiting on it, so
    /// ConfirmRetry leaves other pooled instances untouched.
    /// </summary>
    private void Retry()
    {
        if( m_wwwQuery == null )
        {
            return;
        }
        if( !m_queryRetry )
        {
            return;
        }
        if( m_state != State.WaitQueryRetry )
        {
            return;
        }
        // StartWWWCreated runs before the flag is cleared, and it may pause again for carrier
        // data.
        StartWWWCreated();
        m_queryRetry = false;
    }

    private void ConfirmRetry()
    {
        // Iterates over a copy of the pool, so changes to retryPool during the retries do not
        // disturb the loop.
        List<RetryWWW> list = retryPool.ToList();
        list.ForEach(x => { x.Retry(); });
    }

    private void QueryAllowCarrierData()
    {
        if( m_wwwQuery == null )
        {
            return;
        }
        if( m_queryAllowCarrierData )
        {
            return;
        }
        m_wwwQuery.QueryAllowCarrierData(m_url, ConfirmAllowCarrierData);
        m_queryAllowCarrierData = true;
    }

    private void ConfirmAllowCarrierData()
    {
        if( m_wwwQuery == null )
        {
            return;
        }
        if( !m_queryAllowCarrierData )
        {
            return;
        }
        // StartWWWCreated re-runs the carrier check, so a request starts only if the query now
        // allows carrier data or the device is off the carrier network.
        StartWWWCreated();
        m_queryAllowCarrierData = false;
    }

    public bool isDone
    {
        get
        {
            return m_state == State.Done;
        }
    }

    /// <summary>
    /// Reports null in every state but Done.
    /// </summary>
    public string error
    {
        get
        {
            if( m_state == State.Done && m_www != null )
            {
                return m_www.error;
            }
            return null;
        }
    }

    public bool IsCrcError
    {
        get
        {
            if( m_www == null || string.IsNullOrEmpty( m_www.error ) )
            {
                return false;
            }
            // This prefix of the error text marks a CRC failure, which QueryRetry uses to choose
            // the error type.
            return m_www.error.StartsWith( "CRC Mismatch." );
        }
    }

    public string text
    {
        get
        {
            return m_www.text;
        }
    }

    public AssetBundle assetBundle
    {
        get
        {
            return m_www.assetBundle;
        }
    }

    /// <summary>
    /// Disposes the current WWW and removes the instance from retryPool, so ConfirmRetry no longer
    /// reaches it.
    /// </summary>
    public void Dispose()
    {
        DestroyWWW();
        retryPool.Remove(this);
    }
}
