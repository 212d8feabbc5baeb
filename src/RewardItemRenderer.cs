using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// One reward in a reward list: its icon (named after its kind) and amount.
/// </summary>
public class RewardItemRenderer : MonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_countLabel;

	public void SetData(RewardInfo info)
	{
		m_iconSprite.spriteName = info.RewardType.ToString();
		m_countLabel.text = Util.GetCurrencyFormat(info.RewardValue);
	}

	public void SetData(GachaResult result)
	{
		m_iconSprite.spriteName = result.GachaType.ToString();
		m_countLabel.text = "x" + result.StackCount;
	}
}
