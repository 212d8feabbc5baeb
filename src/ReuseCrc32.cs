using System;

/// <summary>
/// A CRC-32 (IEEE) that goes on over each block given to ComputeHash, so a file received in
/// pieces gets the CRC of the whole; Hash is the CRC so far.
/// </summary>
public class ReuseCrc32
{
	private static readonly uint[] s_table = MakeTable();
	private uint m_crc = 0xFFFFFFFFu;

	private static uint[] MakeTable()
	{
		uint[] table = new uint[256];
		for (uint i = 0; i < 256; ++i)
		{
			uint value = i;
			for (int bit = 0; bit < 8; ++bit)
			{
				value = (value & 1) != 0 ? 0xEDB88320u ^ (value >> 1) : value >> 1;
			}
			table[i] = value;
		}
		return table;
	}

	public void ComputeHash(byte[] data, int offset, int count)
	{
		for (int i = offset; i < offset + count; ++i)
		{
			m_crc = s_table[(m_crc ^ data[i]) & 0xFF] ^ (m_crc >> 8);
		}
	}

	public byte[] Hash
	{
		get { return BitConverter.GetBytes(~m_crc); }
	}

	public void Reset()
	{
		m_crc = 0xFFFFFFFFu;
	}
}
