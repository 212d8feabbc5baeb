/*
 * Writes an HTTP download body straight into a file as it arrives instead of holding it in memory.
 * The constructor creates the file. Each received chunk is written in pieces of at most 32 KiB,
 * added to a byte counter and fed to a CRC computer, and completion flushes and closes the stream.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Experimental.Networking;

/// <summary>ファイルストリームでの受け取り</summary>
public class FileStreamDownloadHandleScript : DownloadHandlerScript
{//DLしながらファイル書き込みするstream
    const int BUFFER_SIZE = 32 * 1024;
        
    Stream m_fileStream;
    readonly string m_filePath;
    int m_contentsBytes;
    int m_downloadedBytes;
    readonly ReuseCrc32 m_crcComputer;


    public FileStreamDownloadHandleScript(
        string filePath
        ) : base()
    {
        m_filePath = filePath;
                    
        // File.Create truncates any existing file at this path, so earlier contents are discarded.
        m_fileStream = File.Create(m_filePath, FileStreamDownloadHandleScript.BUFFER_SIZE);
        m_downloadedBytes = 0;

        m_crcComputer = new ReuseCrc32(); 
    }

    public string FilePath
    {
        get { return m_filePath; }
    }

    public int DownloadBytes
    {
        get { return m_downloadedBytes; }
    }

    public int ContentsBytes
    {
        get { return m_contentsBytes; }
    }

    public uint Crc
    {
        get
        {
            // Takes the first four bytes of the hash in the machine's byte order as the CRC value.
            return BitConverter.ToUInt32(m_crcComputer.Hash, 0);
        }
    }

    protected override byte[] GetData()
    {//ただのストリームなので必要ない
        // Returning null keeps the body out of memory; the data exists only in the file.
        return null;
    }

    /// <summary>すぐファイルを閉じたいとき用</summary>
    public void CloseStream()
    {
        // The field is cleared after closing, so later calls do nothing.
        if(m_fileStream != null)
        {
            m_fileStream.Flush();
            m_fileStream.Close();
            m_fileStream = null;
        }
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (data == null || data.Length < 1)
        {
            Util.DevLogFormat("FileStreamDownloadHandleScript {0} :: ReceiveData - received a null/empty buffer", m_filePath);
            // Returning false from ReceiveData makes the web request stop receiving data.
            return false;
        }

        // We want to write a maximum of "BUFFER_SIZE" bytes to disk, since writing the entire buffer
        // is sometimes too slow and can cause game to drop frames. This will split large buffers into
        // smaller pieces.
        if ( dataLength > BUFFER_SIZE )
        {
            int writeSize = dataLength;
            int writeStart = 0;
            // Writes in slices: 80000 bytes go out as 32768, 32768 and 14464.
            while ( writeSize > 0 )
            {
                int size = Mathf.Min( BUFFER_SIZE, writeSize );
                m_fileStream.Write( data, writeStart, size );
                writeSize -= size;
                writeStart += size;
            }
        }
        else
        {
            m_fileStream.Write( data, 0, dataLength );
        }

        m_downloadedBytes += dataLength;

        // Only dataLength bytes are hashed, since the buffer can be larger than the data received.
        m_crcComputer.ComputeHash(data, 0, dataLength);

        Util.DevLogFormat(string.Format(
            "FileStreamDownloadHandleScript {0} :: ReceiveData - received {1} bytes"
            , m_filePath
            , dataLength
            ));
        return true;
    }

    protected override void CompleteContent()
    {
        CloseStream();
        Util.DevLogFormat("FileStreamDownloadHandleScript {0} :: CompleteContent - DOWNLOAD COMPLETE!", m_filePath);
    }

    protected override void ReceiveContentLength(int contentLength)
    {
        m_contentsBytes = contentLength;
        Util.DevLogFormat(string.Format(
            "LoggingDownloadHandler {0} :: ReceiveContentLength - length {1}"
            , m_filePath
            , contentLength
        ));
    }
}
