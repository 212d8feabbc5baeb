/// <summary>
/// Wraps a long item ID; Invalid holds -1. Equality, the operators, hashing, ordering and text all
/// use only the wrapped value.
/// </summary>
public struct ItemID
{
	public static ItemID Invalid = new ItemID(-1);

	public long m_value;

	public ItemID(long value)
	{
		m_value = value;
	}

	public long RawValue { get { return m_value; } }

	public int CompareTo(ItemID other)
	{
		return m_value.CompareTo(other.m_value);
	}

	public override int GetHashCode()
	{
		return m_value.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return obj is ItemID && ((ItemID)obj).m_value == m_value;
	}

	public override string ToString()
	{
		return m_value.ToString();
	}

	public static bool operator ==(ItemID lhs, ItemID rhs)
	{
		return lhs.m_value == rhs.m_value;
	}

	public static bool operator !=(ItemID lhs, ItemID rhs)
	{
		return lhs.m_value != rhs.m_value;
	}
}
