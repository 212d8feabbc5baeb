// Stand-in for the game's servers: one client's connection, on the project's own packet protocol
// (ServerLibrary's PacketReceiver and PacketSender, as the game's servers share that library).
// The server opens with a CipherPacket that is sent plain; both directions are encrypted with
// its table from then on.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public class Connection : ISocketController
	{
		readonly Socket m_socket;
		readonly Action<Connection, IPacket> m_onPacket;
		readonly PacketReceiver m_receiver;
		readonly PacketSender m_sender;
		bool m_closed;

		public Connection(Socket socket, Action<Connection, IPacket> onPacket)
		{
			m_socket = socket;
			m_onPacket = onPacket;
			Cipher = new Cipher();
			m_receiver = new PacketReceiver(this);
			m_sender = new PacketSender(this);
		}

		public Cipher Cipher { get; private set; }

		/// <summary>What the server knows of the client once it has signed in (account, keys...).</summary>
		public object Session { get; set; }

		public void Start()
		{
			byte[] table = new byte[64];
			new Random().NextBytes(table);
			CipherPacket cipher = new CipherPacket();
			cipher.Table = table;
			Send(cipher);
			Cipher.SetTable(table);
			m_receiver.Start();
		}

		public void Send(IPacket packet)
		{
			if (m_closed)
				return;
			m_sender.Send(new List<IPacket> { Blank.Fill(packet) });
		}

		public void OnPacketReceived(IPacket packet)
		{
			m_onPacket(this, packet);
		}

		public void Close()
		{
			if (m_closed)
				return;
			m_closed = true;
			m_socket.Close();
		}

		public IAsyncResult BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback)
		{
			return m_closed ? null : m_socket.BeginReceive(buffer, offset, size, socketFlags, callback, null);
		}

		public int EndReceive(IAsyncResult asyncResult)
		{
			return m_closed ? 0 : m_socket.EndReceive(asyncResult);
		}

		public IAsyncResult BeginSend(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback)
		{
			return m_closed ? null : m_socket.BeginSend(buffer, offset, size, socketFlags, callback, null);
		}

		public int EndSend(IAsyncResult asyncResult)
		{
			return m_closed ? 0 : m_socket.EndSend(asyncResult);
		}
	}
}
