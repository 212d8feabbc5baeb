using System;
using UnityEngine;

/// <summary>
/// Announces one acquired item: its icon and its name in the given colour (0xRRGGBBAA).
/// </summary>
public class GetItemDialog : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_icon;
	public UILabel m_titleLabel;

	Action m_onReturn;

	public void setData(int fontColor, string iconURL, string itemTitle, Action returnAction)
	{
		m_icon.SetTextureName(iconURL);
		m_titleLabel.text = itemTitle;
		m_titleLabel.color = NGUIMath.HexToColor((uint)fontColor);
		m_onReturn = returnAction;
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onReturn != null)
		{
			m_onReturn();
		}
		fadeOutEffect(0f);
	}
}
