/*
 * Runs a background thread that decompresses LZMA archives queued from other threads. Request and
 * RequestEnd add items to a lock-protected queue, and the thread polls that queue, sleeping 500 ms
 * when it is empty. For each item it creates the target directory, decodes the source into the
 * target, writes a hash file beside the target and deletes the source. Each success increments the
 * shared counter with Interlocked, so another thread can read progress. An end marker stops the
 * loop and clears IsAlive, and RequestAbort drops pending work and queues that marker.
 */
using System.Collections.Generic;
using System.Threading;
using System.IO;

/// <summary>
/// アーカイブ展開スレッド.
/// </summary>
public class AssetBundleExtractThread {
    class Element {
        /// <summary>
        /// Any element whose source path equals this marker is treated as the end signal, whatever
        /// its other fields hold.
        /// </summary>
        const string EndPath = "__END__"; // 終了シグナル
        public readonly string SourcePath;
        public readonly string TargetPath;
        public readonly string HashCode;

        public Element(string sourcePath, string targetPath, string hashCode) {
            SourcePath = sourcePath;
            TargetPath = targetPath;
            HashCode = hashCode;
        }

        public static Element End() { return new Element( EndPath, EndPath, string.Empty ); }
        public bool IsEnd        { get { return SourcePath == EndPath; } }
    }

    readonly CompleteExtractCounter        m_completeExtractCounter;
    readonly Thread                        m_thread;
    readonly Queue<Element>                m_params = new Queue<Element> ();
    readonly System.Object                 _sync    = new object();
    volatile bool                          m_alive = true;

    public AssetBundleExtractThread( CompleteExtractCounter completeExtractCounter ) {
        m_completeExtractCounter = completeExtractCounter;
        m_thread = new Thread(ExtractMethod);
        m_thread.IsBackground = true;
        m_thread.Start();
    }
    public bool IsAlive        { get { return m_alive; } }

    public void Request(string source, string target, string hashCode) {
        Element element = new Element( source, target, hashCode );
        lock ( _sync ) {
            m_params.Enqueue( element );
        }
    }

    public void RequestEnd() {
        lock ( _sync ) {
            m_params.Enqueue( Element.End() );
        }
    }

    Element Pop() {
        Element result;
        lock ( _sync ) {
            if ( m_params.Count == 0 ) {
                result = null;
            }
            else {
                result = m_params.Dequeue();
            }
        }
        return result;
    }

    void ExtractMethod() {
        // Set again here so that IsAlive reads true while the loop runs. It turns false only after
        // an end element is popped.
        m_alive = true;
        while ( true ) {
            Element element = Pop();
            if ( element != null ) {
                if ( element.IsEnd ) {
                    break;
                }
                try {
                    ExtractOnce( element );
                    Interlocked.Increment( ref m_completeExtractCounter.m_count );
                }
                catch ( System.Exception e ) {
                    // A failed extraction is logged and not counted, so the counter can stay below
                    // the number of requests.
                    Util.DevLogFormat( "Extract failed {0}: {1}", element.TargetPath, e );
                }
            }
            else {
                Thread.Sleep( 500 );
            }
        }
        m_alive = false;
    }

    static void ExtractOnce(Element element) {
        AssetBundleUtil.CreateFileDirectory( element.TargetPath );
        Util.DevLogFormat( "Extract {0}", element.TargetPath );
        lzma.LzmaUtilDecode( element.SourcePath, element.TargetPath );
        // The hash file is written only after decoding succeeds; an exception in decoding skips
        // this file with no hash, and the thread goes on with the next request.
        CreateHashFile( element.TargetPath, element.HashCode );
        // The source archive is deleted only once the hash file has been written.
        AssetBundleUtil.DeleteFile( element.SourcePath );
    }

    static void CreateHashFile( string assetBundlePath, string hashCode ) {
        using ( FileStream fileStream = new FileStream( AssetBundlePaths.GetHashFilePath( assetBundlePath ), FileMode.Create ) ) {
            StreamWriter writer = new StreamWriter( fileStream );
            writer.Write( hashCode );
            writer.Flush();
            writer.Close();
            fileStream.Close();
        }
    }

    /// <summary>
    /// 中止を要求
    /// </summary>
    public void RequestAbort() {
        lock ( _sync ) {
            // Clearing the queue and enqueueing the end marker happen under one lock, so no
            // request can slip in between. RequestEnd re-enters the same lock, which Monitor
            // allows on the owning thread. An extraction already in progress still finishes.
            m_params.Clear();
            RequestEnd();
        }
    }
}
