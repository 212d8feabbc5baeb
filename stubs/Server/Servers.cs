// Stand-in for the game's servers: starts the web/patch, login, game and village stand-ins on
// 127.0.0.1 at the addresses that the client's Config file names (login ServerPort, PatchServerURL,
// WebURL; the game and village ports come from the data file) and keeps what they share: the
// data and the keys that send a client from one server to the next.
using System;
using System.Collections.Generic;

namespace StandInServer
{
	public class Servers : IDisposable
	{
		public const string Host = "127.0.0.1";

		readonly Dictionary<long, HashSet<long>> m_keys = new Dictionary<long, HashSet<long>>();
		readonly Random m_random = new Random();

		public ServerData Data { get; private set; }
		public WebServer Web { get; private set; }
		public LoginServer Login { get; private set; }
		public GameServer Game { get; private set; }
		public VillageServer Village { get; private set; }

		/// <summary>Where the stand-ins tell what they did not answer; the standard error by default.</summary>
		public Action<string> Log = message => Console.Error.WriteLine("[server] " + message);

		/// <param name="configText">The client's Config file (Name=Value lines).</param>
		/// <param name="dataPath">The data file (ServerData.json).</param>
		public static Servers Start(string configText, string dataPath)
		{
			Dictionary<string, string> config = Config.ParseValues(configText);
			Servers servers = new Servers();
			try
			{
				servers.Data = ServerData.Load(dataPath);
				servers.Web = new WebServer(servers, config["WebURL"], config["PatchServerURL"]);
				servers.Game = new GameServer(servers, servers.Data.GamePort);
				servers.Village = new VillageServer(servers, servers.Data.VillagePort);
				servers.Login = new LoginServer(servers, int.Parse(config["ServerPort"]));
			}
			catch
			{
				servers.Dispose();
				throw;
			}
			return servers;
		}

		/// <summary>A key for the user to show to the next server.</summary>
		public long IssueKey(long userID)
		{
			HashSet<long> keys;
			if (!m_keys.TryGetValue(userID, out keys))
				m_keys[userID] = keys = new HashSet<long>();
			long key = m_random.NextInt64(1, long.MaxValue);
			keys.Add(key);
			return key;
		}

		/// <summary>True for a key issued to that user (a reconnect shows the same key again).</summary>
		public bool UseKey(long userID, long key)
		{
			HashSet<long> keys;
			return m_keys.TryGetValue(userID, out keys) && keys.Contains(key);
		}

		public void Dispose()
		{
			foreach (IDisposable server in new IDisposable[] { Login, Village, Game, Web })
			{
				if (server != null)
					server.Dispose();
			}
		}
	}
}
