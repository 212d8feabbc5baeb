/// <summary>
/// Wraps a mission table's int id as a typed value: comparing, hashing, equality and text all use
/// only the wrapped number, so two ids with the same number match as dictionary keys.
/// </summary>
public struct MissionTableID
{
	/// <summary>
	/// Holds -1; comparing against it checks only that number.
	/// </summary>
	public static MissionTableID Invalid = new MissionTableID(-1);

	public int m_value;

	public MissionTableID(int value)
	{
		m_value = value;
	}

	public int RawValue { get { return m_value; } }

	public int CompareTo(MissionTableID other)
	{
		return m_value.CompareTo(other.m_value);
	}

	public override int GetHashCode()
	{
		return m_value.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		// Null or a boxed value of any other type is never equal.
		return obj is MissionTableID && ((MissionTableID)obj).m_value == m_value;
	}

	public override string ToString()
	{
		return m_value.ToString();
	}

	public static bool operator ==(MissionTableID lhs, MissionTableID rhs)
	{
		return lhs.m_value == rhs.m_value;
	}

	public static bool operator !=(MissionTableID lhs, MissionTableID rhs)
	{
		return lhs.m_value != rhs.m_value;
	}
}
