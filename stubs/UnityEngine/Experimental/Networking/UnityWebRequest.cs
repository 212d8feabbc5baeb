// Stand-in for the Unity engine: UnityWebRequest, a real HTTP request through System.Net.Http. The
// body goes to the DownloadHandler in pieces, on the request's own thread; Send gives an
// AsyncOperation that a coroutine can wait on. isError is for a failed connection; an HTTP error
// status only shows in responseCode.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Experimental.Networking
{
	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly AsyncOperation m_operation = new AsyncOperation();
		string m_error;
		long m_responseCode;

		public string url;
		public string method;
		public DownloadHandler downloadHandler;

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public static UnityWebRequest Get(string uri)
		{
			UnityWebRequest request = new UnityWebRequest(uri, "GET");
			request.downloadHandler = new DownloadHandlerBuffer();
			return request;
		}

		public AsyncOperation Send()
		{
			// Nothing stops a second Send here; it starts another run that shares the same
			// operation. Unity throws InvalidOperationException when a request is sent twice.
			Task.Run(Run);
			return m_operation;
		}

		async Task Run()
		{
			try
			{
				using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url))
				using (HttpResponseMessage response = await s_client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token))
				{
					m_responseCode = (long)response.StatusCode;
					long contentLength = response.Content.Headers.ContentLength ?? -1;
					if (downloadHandler != null && contentLength >= 0)
						downloadHandler.ContentLength((int)contentLength);
					using (Stream stream = await response.Content.ReadAsStreamAsync())
					{
						byte[] buffer = new byte[64 * 1024];
						int read;
						while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, m_cancel.Token)) > 0)
						{
							byte[] piece = new byte[read];
							Array.Copy(buffer, piece, read);
							if (downloadHandler != null && !downloadHandler.Receive(piece, read))
							{
								m_error = "Request aborted";
								return;
							}
						}
					}
					if (downloadHandler != null)
						downloadHandler.Complete();
				}
			}
			catch (Exception e)
			{
				m_error = m_cancel.IsCancellationRequested ? "Request aborted" : e.GetBaseException().Message;
			}
			finally
			{
				m_operation.Finish();
			}
		}

		public bool isDone
		{
			get { return m_operation.isDone; }
		}

		public bool isError
		{
			get { return m_operation.isDone && m_error != null; }
		}

		public string error
		{
			get { return m_operation.isDone ? m_error : null; }
		}

		public long responseCode
		{
			get { return m_responseCode; }
		}

		public void Abort()
		{
			m_cancel.Cancel();
		}

		public void Dispose()
		{
			m_cancel.Cancel();
		}
	}
}
