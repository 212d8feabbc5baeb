/// <summary>
/// Names a world map page: its category and its map level (normal or guardian). Two keys with the
/// same numbers are equal, so it serves as a dictionary key.
/// </summary>
public struct MapInfoKey
{
	public int Category;
	public int MapLevel;

	public MapInfoKey(int category, int mapLevel)
	{
		Category = category;
		MapLevel = mapLevel;
	}

	public override int GetHashCode()
	{
		return Category * 397 ^ MapLevel;
	}

	public override bool Equals(object obj)
	{
		return obj is MapInfoKey && (MapInfoKey)obj == this;
	}

	public static bool operator ==(MapInfoKey lhs, MapInfoKey rhs)
	{
		return lhs.Category == rhs.Category && lhs.MapLevel == rhs.MapLevel;
	}

	public static bool operator !=(MapInfoKey lhs, MapInfoKey rhs)
	{
		return !(lhs == rhs);
	}
}
