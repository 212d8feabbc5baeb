// Stand-in for the Unity engine: DownloadHandler, where a UnityWebRequest puts what it receives.
// The base keeps everything in memory.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Experimental.Networking
{
	public class DownloadHandler
	{
		readonly MemoryStream m_buffer = new MemoryStream();

		public byte[] data
		{
			get { return GetData(); }
		}

		public string text
		{
			get
			{
				byte[] bytes = GetData();
				return bytes == null ? null : Encoding.UTF8.GetString(bytes);
			}
		}

		protected virtual byte[] GetData()
		{
			lock (m_buffer)
				return m_buffer.ToArray();
		}

		/// <summary>False stops the download.</summary>
		protected virtual bool ReceiveData(byte[] data, int dataLength)
		{
			lock (m_buffer)
				m_buffer.Write(data, 0, dataLength);
			return true;
		}

		protected virtual void ReceiveContentLength(int contentLength)
		{
		}

		protected virtual void CompleteContent()
		{
		}

		internal bool Receive(byte[] data, int dataLength)
		{
			return ReceiveData(data, dataLength);
		}

		internal void ContentLength(int contentLength)
		{
			ReceiveContentLength(contentLength);
		}

		internal void Complete()
		{
			CompleteContent();
		}
	}
}
