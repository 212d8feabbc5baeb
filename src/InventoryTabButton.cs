using System;
using UnityEngine;

/// <summary>
/// A vertical tab button of the shop: its label, its index, and a ribbon (event, hot, mileage).
/// </summary>
public class InventoryTabButton : MonoBehaviour
{
	public UIButtonIdentifier m_identifier;
	public UILabel m_label;

	/// <summary>
	/// One ribbon for each ShopTabbuttonRibbonType after None, in that order.
	/// </summary>
	public GameObject[] m_ribbons;

	int m_index;
	Action<int> m_onClick;

	/// <summary>
	/// onClick gets the tab's index when it is clicked.
	/// </summary>
	public void setData(string text, int index, Action<int> onClick)
	{
		m_label.text = text;
		m_index = index;
		m_onClick = onClick;
		EventDelegate.Set(GetComponent<UIButton>().onClick, OnClick);
	}

	public void ShowRibbon(ShopTabbuttonRibbonType type)
	{
		for (int i = 0; i < m_ribbons.Length; i++)
		{
			m_ribbons[i].SetActive(i + 1 == (int)type);
		}
	}

	void OnClick()
	{
		if (m_onClick != null)
		{
			m_onClick(m_index);
		}
	}
}
