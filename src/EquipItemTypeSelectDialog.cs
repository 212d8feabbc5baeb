using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Picks which kind of equipment a mileage reward gives: each button stands for an ItemType, and the
/// one clicked goes to the select event.
/// </summary>
public class EquipItemTypeSelectDialog : DialogComponent
{
	public UILabel m_titleLabel;

	/// <summary>
	/// The buttons of the kinds offered, in the order of m_itemTypes.
	/// </summary>
	public UIButton[] m_typeButtons;
	public ItemType[] m_itemTypes;

	Action<ItemType> m_onSelect;

	public void SetData(int mileageStep, GradeType grade, Action<ItemType> itemSelectEvent)
	{
		m_titleLabel.text = UIDefines.SystemGradeToDisplayGrade(grade);
		m_onSelect = itemSelectEvent;
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_typeButtons.Length; i++)
		{
			if (target == m_typeButtons[i].gameObject && m_onSelect != null)
			{
				m_onSelect(m_itemTypes[i]);
			}
		}
		fadeOutEffect(0f);
	}
}
