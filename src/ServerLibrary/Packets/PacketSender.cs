using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Writes packets to the controller's socket. Each frame is encrypted whole with the controller's
	/// Cipher when it is queued, so frames leave in the order they were encrypted. One send is in
	/// flight at a time; frames queued meanwhile go out when it completes.
	/// </summary>
	public class PacketSender
	{
		private readonly ISocketController m_controller;
		private readonly IPacketStreamer m_streamer = new PacketStreamer();
		private readonly List<byte> m_pending = new List<byte>();
		private byte[] m_sending;
		private int m_sendOffset;

		public PacketSender(ISocketController controller)
		{
			m_controller = controller;
		}

		public void Send(List<IPacket> packets)
		{
			lock (m_pending)
			{
				foreach (IPacket packet in packets)
				{
					byte[] bytes = m_streamer.GetBytes(packet);
					m_controller.Cipher.Encrypt(bytes);
					m_pending.AddRange(bytes);
				}

				if (m_sending == null)
					SendPending();
			}
		}

		private void SendPending()
		{
			if (m_pending.Count == 0)
				return;

			m_sending = m_pending.ToArray();
			m_sendOffset = 0;
			m_pending.Clear();
			BeginSend();
		}

		private void BeginSend()
		{
			try
			{
				if (m_controller.BeginSend(m_sending, m_sendOffset, m_sending.Length - m_sendOffset, SocketFlags.None, OnSent) == null)
					m_sending = null;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.Message);
				m_sending = null;
				m_controller.Close();
			}
		}

		private void OnSent(IAsyncResult asyncResult)
		{
			lock (m_pending)
			{
				try
				{
					m_sendOffset += m_controller.EndSend(asyncResult);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError(e.Message);
					m_sending = null;
					m_controller.Close();
					return;
				}

				if (m_sendOffset < m_sending.Length)
				{
					BeginSend();
					return;
				}

				m_sending = null;
				SendPending();
			}
		}
	}
}
