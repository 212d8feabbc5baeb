using System;
using System.Collections.Generic;
using System.Text;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Builds one frame in little-endian order: a 4-byte header holding the frame's whole length
	/// (header included), then the 16-bit packet id and the fields. Strings are a 4-byte byte count
	/// and UTF-8 bytes; arrays are a 4-byte element count and the elements. A null string or array
	/// is written as the count -1. A packet written as a field of another packet brings its own
	/// header and id, so header positions are kept on a stack.
	/// </summary>
	public class Writer
	{
		public const int HeaderSize = 4;

		private byte[] m_buffer = new byte[256];
		private int m_length;
		private readonly Stack<int> m_headerPositions = new Stack<int>();

		public void ReserveHeaderSpace()
		{
			m_headerPositions.Push(Reserve(HeaderSize));
		}

		/// <summary>
		/// Fills the latest reserved header with the length written since it was reserved.
		/// </summary>
		public void WriteHeader()
		{
			int at = m_headerPositions.Pop();
			PutInt32(at, m_length - at);
		}

		public void Write(bool value)
		{
			Write((byte)(value ? 1 : 0));
		}

		public void Write(byte value)
		{
			int at = Reserve(1);
			m_buffer[at] = value;
		}

		public void Write(sbyte value)
		{
			Write((byte)value);
		}

		public void Write(short value)
		{
			Write((ushort)value);
		}

		public void Write(ushort value)
		{
			int at = Reserve(2);
			m_buffer[at] = (byte)value;
			m_buffer[at + 1] = (byte)(value >> 8);
		}

		public void Write(int value)
		{
			PutInt32(Reserve(4), value);
		}

		public void Write(long value)
		{
			Write((int)value);
			Write((int)(value >> 32));
		}

		public void Write(float value)
		{
			Write(BitConverter.SingleToInt32Bits(value));
		}

		public void Write(string value)
		{
			if (value == null)
			{
				Write(-1);
				return;
			}

			byte[] bytes = Encoding.UTF8.GetBytes(value);
			Write(bytes.Length);
			int at = Reserve(bytes.Length);
			Buffer.BlockCopy(bytes, 0, m_buffer, at, bytes.Length);
		}

		public void WriteArraySize(Array array)
		{
			Write(array == null ? -1 : array.Length);
		}

		/// <summary>
		/// A copy of everything written so far.
		/// </summary>
		public byte[] GetBuffer()
		{
			byte[] bytes = new byte[m_length];
			Buffer.BlockCopy(m_buffer, 0, bytes, 0, m_length);
			return bytes;
		}

		private int Reserve(int count)
		{
			if (m_length + count > m_buffer.Length)
				Array.Resize(ref m_buffer, Math.Max(m_buffer.Length * 2, m_length + count));

			int at = m_length;
			m_length += count;
			return at;
		}

		private void PutInt32(int at, int value)
		{
			m_buffer[at] = (byte)value;
			m_buffer[at + 1] = (byte)(value >> 8);
			m_buffer[at + 2] = (byte)(value >> 16);
			m_buffer[at + 3] = (byte)(value >> 24);
		}
	}
}
