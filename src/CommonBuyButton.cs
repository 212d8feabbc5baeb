using UnityEngine;

/// <summary>
/// A product's buy button: its price with the currency's icon, or "free".
/// </summary>
public class CommonBuyButton : MonoBehaviour
{
	public UIButton button;
	public UISprite m_currencySprite;
	public UILabel m_priceLabel;

	public void SetButton(ShopItemInfo info)
	{
		m_currencySprite.spriteName = info.PurchaseType.ToString();
		m_priceLabel.text = info.Price > 0 ? info.GetPriceString() : "0";
	}
}
