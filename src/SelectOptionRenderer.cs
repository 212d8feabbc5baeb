/*
 * One row in the option-choice list. SetData stores the prefix and two callbacks. Each click
 * handler forwards that prefix to the owning dialog, and the select handler also passes the
 * toggle's value.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class SelectOptionRenderer : MonoBehaviour
{
	public UILabel m_titleLabel;

	public UIButton m_selectButton;
	public UIButton	m_infoButton;

	private	Action<DynamicOptionPrefixType, bool> m_selectedEvent;
	private Action<DynamicOptionPrefixType> m_showInfoEvent;

	private DynamicOptionPrefixType m_prefixType;

	public void SetData(DynamicOptionPrefixType prefixType, string magicOptionName, Action<DynamicOptionPrefixType, bool> selectedEvent, Action<DynamicOptionPrefixType> showInfoEvent)
	{
		m_prefixType = prefixType;
		m_selectedEvent = selectedEvent;
		m_showInfoEvent = showInfoEvent;

		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SelectOptionList, magicOptionName);
	}

	public void OnClickSelectButton(UIToggle uiToggle)
	{
		if (m_selectedEvent != null)
		{
			// The toggle value is passed on unchanged; the receiving dialog decides what true and
			// false mean.
			m_selectedEvent(m_prefixType, uiToggle.value);
		}
	}

	public void OnClickShowOptionInfoButton()
	{
		if (m_showInfoEvent != null)
		{
			m_showInfoEvent(m_prefixType);
		}
	}
}
