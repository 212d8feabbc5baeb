using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Reads frames from the controller's socket and hands each packet to OnPacketReceived, on the
	/// socket's callback thread. A frame's 4-byte length header and its body are decrypted with the
	/// controller's Cipher as each completes, so a CipherPacket, which sets the table, takes effect
	/// from the next frame on; it is kept here and not handed on. DividedPacket pieces are joined
	/// back into the frame they carry. A frame whose id no packet class reports is dropped.
	/// </summary>
	public class PacketReceiver
	{
		private const int ReceiveBufferSize = 8192;

		private readonly ISocketController m_controller;
		private readonly IPacketStreamer m_streamer = new PacketStreamer();
		private readonly byte[] m_receiveBuffer = new byte[ReceiveBufferSize];
		private readonly byte[] m_header = new byte[Writer.HeaderSize];
		private readonly Dictionary<int, MemoryStream> m_divided = new Dictionary<int, MemoryStream>();
		private int m_headerFilled;
		private byte[] m_body;
		private int m_bodyFilled;

		public PacketReceiver(ISocketController controller)
		{
			m_controller = controller;
		}

		public void Start()
		{
			BeginReceive();
		}

		private void BeginReceive()
		{
			try
			{
				m_controller.BeginReceive(m_receiveBuffer, 0, m_receiveBuffer.Length, SocketFlags.None, OnReceived);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.Message);
				m_controller.Close();
			}
		}

		private void OnReceived(IAsyncResult asyncResult)
		{
			int received;
			try
			{
				received = m_controller.EndReceive(asyncResult);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.Message);
				m_controller.Close();
				return;
			}

			// Zero bytes means the server closed the connection.
			if (received <= 0)
			{
				m_controller.Close();
				return;
			}

			Consume(received);
			BeginReceive();
		}

		private void Consume(int count)
		{
			int offset = 0;
			while (offset < count)
			{
				if (m_body == null)
				{
					int take = Math.Min(m_header.Length - m_headerFilled, count - offset);
					Buffer.BlockCopy(m_receiveBuffer, offset, m_header, m_headerFilled, take);
					m_headerFilled += take;
					offset += take;
					if (m_headerFilled < m_header.Length)
						break;

					m_controller.Cipher.Decrypt(m_header);
					int length = new Reader(m_header).ReadInt32();
					m_body = new byte[length - m_header.Length];
					m_bodyFilled = 0;
					m_headerFilled = 0;
				}

				int bodyTake = Math.Min(m_body.Length - m_bodyFilled, count - offset);
				Buffer.BlockCopy(m_receiveBuffer, offset, m_body, m_bodyFilled, bodyTake);
				m_bodyFilled += bodyTake;
				offset += bodyTake;
				if (m_bodyFilled < m_body.Length)
					break;

				byte[] body = m_body;
				m_body = null;
				m_controller.Cipher.Decrypt(body);
				Dispatch(body, 0, body.Length);
			}
		}

		/// <summary>
		/// The body is the packet id and the fields.
		/// </summary>
		private void Dispatch(byte[] body, int offset, int count)
		{
			IPacket packet;
			try
			{
				var reader = new Reader(body, offset, count);
				var packetID = (PacketID)reader.ReadInt16();
				packet = m_streamer.Create(packetID, reader);
				if (packet == null)
				{
					UnityEngine.Debug.LogError("Unknown packet id " + packetID);
					return;
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.Message);
				return;
			}

			var cipherPacket = packet as CipherPacket;
			if (cipherPacket != null)
			{
				m_controller.Cipher.SetTable(cipherPacket.Table);
				return;
			}

			var dividedPacket = packet as DividedPacket;
			if (dividedPacket != null)
			{
				Join(dividedPacket);
				return;
			}

			m_controller.OnPacketReceived(packet);
		}

		/// <summary>
		/// Pieces arrive in order; the last one completes the carried frame, which is dispatched
		/// without its length header.
		/// </summary>
		private void Join(DividedPacket piece)
		{
			MemoryStream frame;
			if (!m_divided.TryGetValue(piece.DivideID, out frame))
			{
				frame = new MemoryStream();
				m_divided.Add(piece.DivideID, frame);
			}

			frame.Write(piece.Contents, 0, piece.Contents.Length);
			if (piece.CurrentIndex < piece.TotalCount - 1)
				return;

			m_divided.Remove(piece.DivideID);
			Dispatch(frame.GetBuffer(), Writer.HeaderSize, (int)frame.Length - Writer.HeaderSize);
		}
	}
}
