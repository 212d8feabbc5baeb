/*
 * Reads little-endian values from a slice of a byte array, front to back. Every read goes through
 * Take, which advances the shared position and throws once a read would pass the slice's end, so a
 * short packet fails instead of reading past it.
 */
using System;
using System.Text;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Reads the values that Writer writes, in the same order and widths.
	/// </summary>
	public class Reader
	{
		private readonly byte[] m_buffer;
		private readonly int m_end;
		private int m_position;

		public Reader(byte[] buffer)
			: this(buffer, 0, buffer.Length)
		{
		}

		public Reader(byte[] buffer, int offset, int count)
		{
			m_buffer = buffer;
			m_position = offset;
			// m_end is exclusive: with offset 4 and count 10, bytes 4 through 13 are readable.
			m_end = offset + count;
		}

		public bool ReadBoolean()
		{
			return ReadByte() != 0;
		}

		public byte ReadByte()
		{
			return m_buffer[Take(1)];
		}

		public sbyte ReadSByte()
		{
			return (sbyte)ReadByte();
		}

		public short ReadInt16()
		{
			return (short)ReadUInt16();
		}

		public ushort ReadUInt16()
		{
			int at = Take(2);
			return (ushort)(m_buffer[at] | (m_buffer[at + 1] << 8));
		}

		public int ReadInt32()
		{
			int at = Take(4);
			return m_buffer[at] | (m_buffer[at + 1] << 8) | (m_buffer[at + 2] << 16) | (m_buffer[at + 3] << 24);
		}

		public long ReadInt64()
		{
			uint low = (uint)ReadInt32();
			// The low four bytes come first; low is widened as uint so a set top bit does not
			// sign-extend over the high half.
			return ((long)ReadInt32() << 32) | low;
		}

		public float ReadSingle()
		{
			return BitConverter.Int32BitsToSingle(ReadInt32());
		}

		/// <summary>
		/// Null when the writer wrote a null string.
		/// </summary>
		public string ReadString()
		{
			int count = ReadInt32();
			if (count < 0)
				return null;

			// Take checks that count bytes remain before decoding, so a length longer than the
			// body throws.
			return Encoding.UTF8.GetString(m_buffer, Take(count), count);
		}

		/// <summary>
		/// -1 when the writer wrote a null array.
		/// </summary>
		public int ReadArraySize()
		{
			return ReadInt32();
		}

		private int Take(int count)
		{
			if (count > m_end - m_position)
				throw new InvalidOperationException("Read past the end of the packet");

			int at = m_position;
			m_position += count;
			return at;
		}
	}
}
