/// <summary>
/// StackItem.csv 에 정의 되어있는 값들의 모음.
/// ItemStack::TableID 값으로 사용된다.
/// </summary>
public struct StackItemTableID
{
	public static StackItemTableID Invalid = new StackItemTableID(-1);

	public int m_value;

	public StackItemTableID(int id)
	{
		m_value = id;
	}

	/// <summary>
	/// Hashing, Equals, == and != all compare only m_value. Two IDs built from the same int
	/// therefore act as the same dictionary key, which StackItemTable's lookups rely on.
	/// </summary>
	public override int GetHashCode()
	{
		return m_value.GetHashCode();
	}

	/// <summary>
	/// Any boxed value of another type fails the type test and compares unequal, including a plain
	/// int with the same number.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!(obj is StackItemTableID))
		{
			return false;
		}
		StackItemTableID rhs = (StackItemTableID)obj;
		return m_value == rhs.m_value;
	}

	public override string ToString()
	{
		return string.Format("StackItemTableID: {0}", m_value);
	}

	/// <summary>
	/// 직접호출 하지말자. ContainerExtensions.cs 의 씌여진것들 처럼
	/// 그때그때 필요한것만 하자.
	/// </summary>
	public int CompareTo(StackItemTableID other)
	{
		return m_value.CompareTo(other.m_value);
	}

	public int RawValue { get { return m_value; } }

	/// <summary>
	/// int.Parse throws FormatException for non-numeric text and OverflowException for values
	/// outside the int range.
	/// </summary>
	public static StackItemTableID Parse(string s)
	{
		return new StackItemTableID(int.Parse(s));
	}

	public static bool operator == (StackItemTableID lhs, StackItemTableID rhs)
	{
		return lhs.m_value == rhs.m_value;
	}

	public static bool operator != (StackItemTableID lhs, StackItemTableID rhs)
	{
		return lhs.m_value != rhs.m_value;
	}
}
