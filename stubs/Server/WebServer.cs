// Stand-in for the game's web and patch servers (HTTP on 127.0.0.1), answering what the client
// asks (see UDW, Terms and Notice in src/Assets/Script and the AssetBundle operations):
//   {web}udw?server=&patch=&version=   the version check: Code 0 when the version is the data's
//                                      ClientVersion, else Code 2 with the market's Url
//   {web}terms, {web}notice            the terms pages' addresses; no start-up notice list
//   {web}board/..., {web}terms/...     the data's Pages (the notice board, the event page, the
//                                      customer centre); any other terms page is a plain one
//   {patch}/AssetBundles/{platform}/{platform}      the manifest ("name hash" lines)
//   {patch}/AssetBundles/{platform}/FileInfo.dat    "name|size|crc|area" lines
//   {patch}/AssetBundles/{platform}/{bundle}        a placeholder bundle: an LZMA file of the word
//                                                   "placeholder"
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace StandInServer
{
	public class WebServer : IDisposable
	{
		/// <summary>"placeholder" in the LzmaUtil format: coder properties, decoded size, LZMA data.</summary>
		static readonly byte[] s_placeholderBundle =
		{
			0x5D, 0x00, 0x00, 0x10, 0x00, 0x0B, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x38, 0x1B,
			0x08, 0x47, 0x00, 0x33, 0xEA, 0x3F, 0x3F, 0xF0, 0xB2, 0xCE, 0x5E, 0xB7, 0x00,
		};

		readonly HttpListener m_listener = new HttpListener();
		readonly Servers m_servers;
		readonly string m_webPath;
		readonly string m_patchPath;

		public WebServer(Servers servers, string webUrl, string patchUrl)
		{
			m_servers = servers;
			m_webPath = new Uri(webUrl).AbsolutePath;
			m_patchPath = new Uri(patchUrl.TrimEnd('/') + "/").AbsolutePath + "AssetBundles/";
			foreach (string url in new[] { webUrl, patchUrl })
			{
				string prefix = new Uri(url).GetLeftPart(UriPartial.Authority) + "/";
				if (!m_listener.Prefixes.Contains(prefix))
					m_listener.Prefixes.Add(prefix);
			}
			m_listener.Start();
			Serve();
		}

		async void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await m_listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					byte[] body = Answer(context.Request);
					if (body == null)
					{
						m_servers.Log("WebServer: nothing at " + context.Request.Url);
						context.Response.StatusCode = 404;
						body = new byte[0];
					}
					context.Response.ContentLength64 = body.Length;
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception e)
				{
					m_servers.Log("WebServer: " + e.Message);
				}
			}
		}

		byte[] Answer(HttpListenerRequest request)
		{
			string path = request.Url.AbsolutePath;
			if (path.StartsWith(m_patchPath))
				return Patch(path.Substring(m_patchPath.Length));
			if (path == m_webPath + "udw")
				return Udw(request.QueryString["version"]);
			if (path == m_webPath + "terms")
				return Text("Terms=" + request.Url.GetLeftPart(UriPartial.Path) + "/terms.html\nPrivacy=" + request.Url.GetLeftPart(UriPartial.Path) + "/privacy.html\n");
			string page;
			if (m_servers.Data.Pages.TryGetValue(path.Substring(m_webPath.Length), out page))
				return Text(page);
			if (path.StartsWith(m_webPath + "terms/"))
				return Text("<html><body>Stand-in terms page.</body></html>");
			if (path == m_webPath + "notice")
				return Text(string.Empty);
			return null;
		}

		byte[] Udw(string version)
		{
			if (version == m_servers.Data.ClientVersion)
				return Text("Code=0\nMsg=\nUrl=\nVersionStatus=Normal\n");
			return Text("Code=2\nMsg=A new version (" + m_servers.Data.ClientVersion + ") is out. Please update.\nUrl=" + m_servers.Data.MarketUrl + "\n");
		}

		/// <summary>path: "{platform}/{file}".</summary>
		byte[] Patch(string path)
		{
			int slash = path.IndexOf('/');
			if (slash <= 0)
				return null;
			string platform = path.Substring(0, slash);
			string file = path.Substring(slash + 1);
			if (file == platform)
			{
				StringBuilder manifest = new StringBuilder();
				foreach (ServerData.Bundle bundle in m_servers.Data.Bundles)
					manifest.Append(bundle.Name).Append(' ').Append(Hash(bundle.Name)).Append('\n');
				return Text(manifest.ToString());
			}
			if (file == "FileInfo.dat")
			{
				ReuseCrc32 crc = new ReuseCrc32();
				crc.ComputeHash(s_placeholderBundle, 0, s_placeholderBundle.Length);
				uint crcValue = BitConverter.ToUInt32(crc.Hash, 0);
				StringBuilder infos = new StringBuilder();
				foreach (ServerData.Bundle bundle in m_servers.Data.Bundles)
					infos.Append(bundle.Name).Append('|').Append(s_placeholderBundle.Length).Append('|').Append(crcValue).Append('|').Append(bundle.Area).Append('\n');
				return Text(infos.ToString());
			}
			if (m_servers.Data.Bundles.Exists(b => b.Name == file))
				return s_placeholderBundle;
			return null;
		}

		static string Hash(string bundleName)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(bundleName))).ToLowerInvariant();
		}

		static byte[] Text(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}
}
