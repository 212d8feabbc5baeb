using System;
using UnityEngine;

/// <summary>
/// One option that a legend item can be made with, as a toggle; a change reports the option.
/// </summary>
public class MakingLegendItemsOptionPenderer : MonoBehaviour
{
	public UILabel m_optionLabel;
	public UIToggle m_toggle;

	int m_optionID;
	Action<int, UIToggle> m_onSelect;

	public void SetData(int optionID, Action<int, UIToggle> onSelect)
	{
		m_optionID = optionID;
		m_onSelect = onSelect;
		Assets.Script.Engine.Option.OptionValue option = ItemDynamicValueTable.GetOptionInfo(new ItemDynamicOptionID(optionID));
		m_optionLabel.text = option != null ? option.GetDesc() + " " + option.GetValue() : optionID.ToString();
		m_toggle.value = false;
	}

	/// <summary>
	/// NGUI change of the toggle.
	/// </summary>
	public void OnToggleChange()
	{
		if (m_onSelect != null)
		{
			m_onSelect(m_optionID, m_toggle);
		}
	}
}
