// Stand-in for the Unity engine: WWW, a download by real HTTP (System.Net.Http) or from a file://
// path; a coroutine can wait on it.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly string m_url;
		readonly Task<byte[]> m_task;
		string m_error;

		public WWW(string url)
		{
			m_url = url;
			m_task = Task.Run(() => Download(url));
		}

		async Task<byte[]> Download(string url)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					return File.ReadAllBytes(new Uri(url).LocalPath);
				using (HttpResponseMessage response = await s_client.GetAsync(url))
				{
					byte[] data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					return data;
				}
			}
			catch (Exception e)
			{
				m_error = e.GetBaseException().Message;
				return new byte[0];
			}
		}

		public bool isDone
		{
			get { return m_task.IsCompleted; }
		}

		public float progress
		{
			get { return m_task.IsCompleted ? 1f : 0f; }
		}

		/// <summary>Null until done and when the download worked.</summary>
		public string error
		{
			get { return m_task.IsCompleted ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return m_task.IsCompleted ? m_task.Result : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>A blank texture: images are not decoded.</summary>
		public Texture2D texture
		{
			get { return new Texture2D(2, 2); }
		}

		/// <summary>A placeholder bundle of the downloaded file (see AssetBundle).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_task.IsCompleted || m_error != null)
					return null;
				return new AssetBundle(Path.GetFileName(new Uri(m_url).AbsolutePath), m_task.Result);
			}
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
