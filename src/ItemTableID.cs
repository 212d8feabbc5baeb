/// <summary>
/// Wraps an int item table ID with -1 as Invalid. Comparison, equality, the operators, hashing and
/// ToString all go by that one value.
/// </summary>
public struct ItemTableID
{
	public static ItemTableID Invalid = new ItemTableID(-1);

	public int m_value;

	public ItemTableID(int value)
	{
		m_value = value;
	}

	public int RawValue { get { return m_value; } }

	public int CompareTo(ItemTableID other)
	{
		return m_value.CompareTo(other.m_value);
	}

	public override int GetHashCode()
	{
		return m_value.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return obj is ItemTableID && ((ItemTableID)obj).m_value == m_value;
	}

	public override string ToString()
	{
		return m_value.ToString();
	}

	public static bool operator ==(ItemTableID lhs, ItemTableID rhs)
	{
		return lhs.m_value == rhs.m_value;
	}

	public static bool operator !=(ItemTableID lhs, ItemTableID rhs)
	{
		return lhs.m_value != rhs.m_value;
	}
}
