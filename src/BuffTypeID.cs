/// <summary>
/// Wraps an int buff type with value equality, hashing, ordering and text all taken from m_value,
/// and Invalid holds -1. Two IDs are equal exactly when their raw ints are equal, both through
/// Equals and through the operators.
/// </summary>
public struct BuffTypeID
{
	public static BuffTypeID Invalid = new BuffTypeID(-1);

	public int m_value;

	public BuffTypeID(int value)
	{
		m_value = value;
	}

	public int RawValue { get { return m_value; } }

	public int CompareTo(BuffTypeID other)
	{
		return m_value.CompareTo(other.m_value);
	}

	public override int GetHashCode()
	{
		return m_value.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return obj is BuffTypeID && ((BuffTypeID)obj).m_value == m_value;
	}

	public override string ToString()
	{
		return m_value.ToString();
	}

	public static bool operator ==(BuffTypeID lhs, BuffTypeID rhs)
	{
		return lhs.m_value == rhs.m_value;
	}

	public static bool operator !=(BuffTypeID lhs, BuffTypeID rhs)
	{
		return lhs.m_value != rhs.m_value;
	}
}
