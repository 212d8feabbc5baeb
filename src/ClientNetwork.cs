/*
 * Keeps one TCP connection to the server, trying IPv6 first and falling back to IPv4, and moves
 * packets between the game loop and socket callbacks. OnPacketReceived sorts incoming packets
 * under m_lock: ForceDisconnect goes to a system queue, a packet whose type has a pending
 * reservation is handed to that reservation, and the rest wait in the general queue for
 * PopSinglePacket. Send only queues; FlushSend writes the queue once the socket is connected and
 * the cipher has its table. Connect must run before sending, since it creates the cipher, sender
 * and receiver.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

public class ClientNetwork : INetwork, ISocketController
{
	private readonly PacketPopLocker m_packetPopLocker;

	private Socket m_socket;
	private PacketReceiver m_packetReceiver;
	private PacketSender m_packetSender;
	private string m_serverIP;
	private ushort m_serverPort;

	private readonly List<IPacket> m_packetsToSend = new List<IPacket>();
	private readonly List<IPacket> m_receivedPackets = new List<IPacket>();
	/// <summary>
	/// Kept apart from the general queue so PopSystemPacket can return it even while the pop locker
	/// blocks PopSinglePacket.
	/// </summary>
	private readonly List<IPacket> m_receivedSystemPackets = new List<IPacket>();

	/// <summary>
	/// Pending reservations in registration order; each is removed when a matching packet arrives
	/// or the handle is aborted.
	/// </summary>
	private readonly List<ReserveHandle> m_reserveHandles = new List<ReserveHandle>();

	private object m_lock = new object();

	/// <summary>
	/// A handle finishes once: after a packet is set, or after Abort or Dispose runs, further calls
	/// do nothing. Of its own methods only Abort runs the removal callback.
	/// </summary>
	private class ReserveHandle : IReserveHandle
	{
		public readonly Type ReservePacketType;
		private readonly Action<ReserveHandle> m_onAbort;
		private IPacket m_packet;
		private bool m_isTerminate;

		public ReserveHandle(Type reservePacketType, Action<ReserveHandle> onAbort)
		{
			ReservePacketType = reservePacketType;
			m_onAbort = onAbort;
		}

		/// <summary>
		/// A handle collected without being finished still runs Abort, and so its removal callback.
		/// </summary>
		~ReserveHandle()
		{
			Abort();
		}

		#region IReserveHandle member

		public IPacket Packet
		{
			get
			{
				lock (this)
					return m_packet;
			}
		}

		public void Abort()
		{
			lock (this)
			{
				if (m_isTerminate)
					return;
                
				m_onAbort(this);
				m_isTerminate = true;
			}

			GC.SuppressFinalize(this);
		}

		public void Dispose()
		{
			lock (this)
			{
				if (m_isTerminate)
					return;

				m_isTerminate = true;
			}

			GC.SuppressFinalize(this);
		}

		#endregion

		public void SetPacket(IPacket packet)
		{
			lock (this)
			{
				if (m_isTerminate)
					return;

				m_packet = packet;
				m_isTerminate = true;
			}
		}
	}

	public ClientNetwork(PacketPopLocker packetPopLocker)
	{
		m_packetPopLocker = packetPopLocker;
	}

	public void Connect(string ip, ushort port)
	{
		// Old reservations are finished without running their abort callbacks and the list is
		// dropped, so a reconnect starts with empty queues.
		foreach (ReserveHandle reserve in m_reserveHandles)
			reserve.Dispose();
		m_reserveHandles.Clear();
		m_receivedPackets.Clear();
		m_receivedSystemPackets.Clear();
		m_packetsToSend.Clear();

		// The new cipher has no table, so FlushSend holds outgoing packets until SetTable is
		// called on it.
		Cipher = new Cipher();
		m_packetReceiver = new PacketReceiver(this);
		m_packetSender = new PacketSender(this);
		m_serverIP = ip;
		m_serverPort = port;
		
		ConnectToServerv6();
	}
	
	private void ConnectToServerv4()
	{
		try
		{
			m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			m_socket.BeginConnect(m_serverIP, m_serverPort, ConnectResultV4, m_socket);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError(e.Message);

			//socket을 해제하지 않아서, 혹시나 나중에라도 connection이 성공하여 BeginReceive 가 불리면 Exception hunt가 발생할 수 있는 여지가 있었음. 그래서 명시적으로 여기서 해제함.
			if (m_socket != null)
			{
				m_socket.Close();
				m_socket = null;
			}
		}
	}

	private void ConnectToServerv6()
	{
		try
		{
			m_socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
			m_socket.BeginConnect(m_serverIP, m_serverPort, ConnectResultV6, m_socket);
		}
		catch (Exception e)
		{
			//여기는 ipv6를 지원 안하는 경우에만 타게 됨
			UnityEngine.Debug.Log("ConnectToServerv6 Fail. IPV6 not supported.");

			if (m_socket != null)
			{
				m_socket.Close();
				m_socket = null;
			}

			ConnectToServerv4();
		}
	}

	private void ConnectResultV4(IAsyncResult asyncResult)
	{
		Socket socket = (Socket)asyncResult.AsyncState;

		try
		{
			// Connected is checked before EndConnect so a failed attempt goes through the catch,
			// which closes this socket.
			if (socket.Connected == false)
				throw new Exception("ConnectFailed IPV4");

			socket.EndConnect(asyncResult);
			m_packetReceiver.Start();
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError(e.Message);
			
			socket.Close();
		}
	}

	private void ConnectResultV6(IAsyncResult asyncResult)
	{
		Socket socket = (Socket)asyncResult.AsyncState;

		try
		{
			if (socket.Connected == false)
				throw new Exception("ConnectFailed IPV6");

			socket.EndConnect(asyncResult);
			m_packetReceiver.Start();
		}
		catch (Exception e)
		{
			//IPV6를 지원하지 않은 경우가 여기에 속함
			UnityEngine.Debug.Log("ConnectResultV6 Fail. IPV6 not supported.");

			socket.Close();

			// Every IPv6 connect failure retries over IPv4 with a new socket.
			ConnectToServerv4();
		}
	}

	public void Close()
	{
		if( m_socket == null ) 
			return;
		m_socket.Close();
		m_socket = null;
	}

	public void OnPacketReceived(IPacket packet)
	{
		lock (m_lock)
		{
			Util.EditorLog("-Receive Packet : " + packet.GetType().Name);

			// Queue changes are made under m_lock, which PopSinglePacket and PopSystemPacket also
			// take.
			if (packet.ID == PacketID.ForceDisconnect)
				m_receivedSystemPackets.Add(packet);
			else if (!ReceivePacketIsReserved(packet))
				m_receivedPackets.Add(packet);
		}
	}

	/// <summary>
	/// Matches on exact runtime type, so a subclass of the reserved type is not captured. The first
	/// matching reservation in list order takes the packet and is removed, leaving any others for
	/// later packets of that type.
	/// </summary>
	private bool ReceivePacketIsReserved(IPacket packet)
	{
		if (m_reserveHandles.Count == 0)
			return false;

		for (var i = 0; i < m_reserveHandles.Count; ++i)
		{
			var reserveHandle = m_reserveHandles[i];
			if (reserveHandle.ReservePacketType == packet.GetType())
			{
				reserveHandle.SetPacket(packet);
				m_reserveHandles.RemoveAt(i);
				return true;
			}
		}

		return false;
	}

	public IAsyncResult BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback)
	{
		// After Close the socket is null, and these wrappers return null or 0 instead of throwing.
		if (m_socket == null) return null;
		return m_socket.BeginReceive(buffer, offset, size, socketFlags, callback, m_socket);
	}

	public int EndReceive(IAsyncResult asyncResult)
	{
		if (m_socket == null) return 0;
		return m_socket.EndReceive(asyncResult);
	}

	public IAsyncResult BeginSend(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback)
	{
		if (m_socket == null) return null;
		return m_socket.BeginSend(buffer, offset, size, socketFlags, callback, m_socket);
	}

	public int EndSend(IAsyncResult asyncResult)
	{
		if (m_socket == null) return 0;
		return m_socket.EndSend(asyncResult);
	}

	public Cipher Cipher { get; private set; }

	public void Send(IPacket packet, bool showLog = true)
	{
        if (showLog)
            Util.EditorLog("Send Packet : " + packet.ID);
        m_packetsToSend.Add(packet);
	}

	/// <summary>
	/// The reservation is added before the packet is sent, so a reply cannot slip past before it
	/// exists. The flush is immediate, but if the cipher is not ready the packet just stays queued.
	/// </summary>
	public IReserveHandle SendAndReserveReceive<TReceive>(IPacket packet)
	{
		var reserve = new ReserveHandle(typeof(TReceive), OnAbortReserveHandle);
		lock (m_lock)
			m_reserveHandles.Add(reserve);

		Send(packet);
		FlushSend();
		return reserve;
	}

	private void OnAbortReserveHandle(ReserveHandle abortHandle)
	{
		for (var i = 0; i < m_reserveHandles.Count; ++i)
		{
			if(object.ReferenceEquals(m_reserveHandles[i], abortHandle))
			{
				m_reserveHandles.RemoveAt(i);
				break;
			}
		}
	}

	public void FlushSend()
	{
		// What is sent before the server's cipher table arrives could not be read: it waits for it.
		if (!Alive || !Cipher.IsReady())
			return;
		m_packetSender.Send(m_packetsToSend);
		m_packetsToSend.Clear();
	}

	public bool IsGenuine { get { return true; } }

	public IPacket PopSinglePacket()
	{
		// While the pop locker is locked nothing leaves the general queue; packets keep
		// accumulating and come out later in arrival order.
		if (m_packetPopLocker.Locked)
			return null;

		lock (m_lock)
		{
			if (m_receivedPackets.Count == 0)
				return null;

			var packet = m_receivedPackets[0];
			m_receivedPackets.RemoveAt(0);
			return packet;
		}
	}

	public IPacket PopSystemPacket()
	{
		lock (m_lock)
		{
			if (m_receivedSystemPackets.Count == 0)
				return null;

			var packet = m_receivedSystemPackets[0];
			m_receivedSystemPackets.RemoveAt(0);
			return packet;
		}
	}

	public bool Alive { get { return m_socket != null && m_socket.Connected; } }
}
