// Stand-in for NGUI: UISpriteData, one sprite of an atlas.
public class UISpriteData
{
	public string name;
}
