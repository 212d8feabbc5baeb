// Stand-in for the game's servers: a TCP server on 127.0.0.1 that speaks the packet protocol;
// the login, game and village stand-ins answer the packets in Handle. Packets arrive on socket
// threads; Handle runs under the data's lock, one packet at a time.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ServerLibrary;

namespace StandInServer
{
	public abstract class PacketServer : IDisposable
	{
		readonly TcpListener m_listener;
		readonly List<Connection> m_connections = new List<Connection>();
		protected readonly Servers m_servers;

		protected PacketServer(Servers servers, int port)
		{
			m_servers = servers;
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Accept();
		}

		public int Port
		{
			get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
		}

		async void Accept()
		{
			while (true)
			{
				Socket socket;
				try
				{
					socket = await m_listener.AcceptSocketAsync();
				}
				catch (Exception)
				{
					return;
				}
				Connection connection = new Connection(socket, Receive);
				lock (m_connections)
					m_connections.Add(connection);
				connection.Start();
			}
		}

		/// <summary>
		/// Milliseconds a packet takes to reach the server: an answer never comes back within the
		/// frame that asked (the client's code counts on that, as any network gives it).
		/// </summary>
		public const int Latency = 20;

		void Receive(Connection connection, IPacket packet)
		{
			Thread.Sleep(Latency);
			lock (m_servers.Data)
			{
				try
				{
					if (!Handle(connection, packet) && packet.ID.ToString().EndsWith("Request"))
						m_servers.Log(GetType().Name + ": no answer to " + packet.ID);
				}
				catch (Exception e)
				{
					m_servers.Log(GetType().Name + ": " + packet.ID + " failed: " + e);
				}
			}
		}

		/// <summary>Answers the packet; false for one that the stand-in does not know (an unknown request is logged).</summary>
		protected abstract bool Handle(Connection connection, IPacket packet);

		public void Dispose()
		{
			m_listener.Stop();
			Drop();
		}

		/// <summary>Stops taking connections (a server that is down: a client's connect is refused), or takes them again.</summary>
		public void Listen(bool listen)
		{
			if (!listen)
			{
				m_listener.Stop();
				return;
			}
			m_listener.Start();
			Accept();
		}

		/// <summary>Closes every client's connection from the server's side, as a server that loses its clients does; it goes on listening.</summary>
		public void Drop()
		{
			lock (m_connections)
			{
				foreach (Connection connection in m_connections)
					connection.Close();
				m_connections.Clear();
			}
		}
	}
}
