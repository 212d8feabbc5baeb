/// <summary>Names the game text gives to data values.</summary>
public static class GameTextData
{
	/// <summary>The map display types as the map table names them.</summary>
	public static class MapDisplayType
	{
		public const WorldMapDisplayType Type1 = WorldMapDisplayType.NormalStage1;
	}
}
