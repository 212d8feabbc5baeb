/// <summary>
/// Holds a ShopItemInfo alongside two public flags for showing guide and question buttons, which
/// can be set directly or through the setters.
/// </summary>
public class WrapShopItemInfo
{
	public readonly ShopItemInfo Info;

	public bool ShowGuideButton;

	public bool ShowQuestionButton;

	public WrapShopItemInfo(ShopItemInfo info)
	{
		this.Info = info;
	}

	public void SetGuideButtonState(bool state)
	{
		this.ShowGuideButton = state;
	}

	public void SetQuestionButtonState(bool state)
	{
		this.ShowQuestionButton = state;
	}
}
