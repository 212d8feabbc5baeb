// Stand-in for NGUI: UISprite, a sprite of an atlas, named.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}
