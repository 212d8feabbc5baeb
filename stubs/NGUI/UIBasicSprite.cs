// Stand-in for NGUI: UIBasicSprite, the base of sprites and textures; it keeps the fill amount.
public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}
