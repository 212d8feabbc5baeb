using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A material stack in the forge lists. It counts down as units are picked (the count shown) from
/// the count it started with (the base count, e.g. the owned amount), shows a minus mark on the
/// picked lists, and has a slider to pick a number of units at once, up to m_canUseMaxCount.
/// </summary>
public class MaterialItemRenderer : InventoryRenderer
{
	public GameObject m_minusSprite;
	public GameObject m_selectedObject;
	public UISlider m_countSlider;
	public UILabel m_baseCountLabel;

	/// <summary>
	/// The most units the slider may pick.
	/// </summary>
	public int m_canUseMaxCount;

	/// <summary>
	/// With it the button turns off when nothing is left; conversion lists keep it on.
	/// </summary>
	public bool isDisableWhenCountZero = true;

	/// <summary>
	/// Shows "left/start" instead of the count alone.
	/// </summary>
	public bool isHasStartCount;

	/// <summary>
	/// Gets the stack and the number of units the slider was set to.
	/// </summary>
	public Action<StackInventoryItem, int> OnCountEventFromSlider;

	int m_baseCount;
	List<int> m_levelupExps = new List<int>();

	public UIButtonIdentifier m_Identifier
	{
		get { return m_identifier; }
	}

	/// <summary>
	/// The slider's limit in the kingdom stone list, the same as m_canUseMaxCount.
	/// </summary>
	public int LevelUpMaxCount
	{
		get { return m_canUseMaxCount; }
		set { m_canUseMaxCount = value; }
	}

	/// <summary>
	/// isSelected makes the renderer react to clicks; isCount shows the slider.
	/// </summary>
	public void setData(StackInventoryItem item, Action<StackItemTableID> clickEvent, bool isSelected, bool isCount = false, Action<StackInventoryItem> removeEvent = null)
	{
		setData(item, clickEvent);
		m_baseCount = item.Count;
		if (removeEvent != null)
		{
			RemoveMaterialEvent = removeEvent;
		}
		GetComponent<UIButton>().isEnabled = isSelected;
		m_countSlider.gameObject.SetActive(isCount);
		RefreshCount();
	}

	/// <summary>
	/// A material picked to upgrade targetItem.
	/// </summary>
	public void setData(InventoryItem targetItem, StackInventoryItem item, Action<StackItemTableID> clickEvent, bool isSelected, bool isCount)
	{
		setData(item, clickEvent, isSelected, isCount);
	}

	/// <summary>
	/// The experience the kingdom stone needs for each next level: a unit is picked only while the
	/// units picked fall short of the last one.
	/// </summary>
	public void SetLevelupExps(List<int> exps)
	{
		m_levelupExps = exps;
	}

	public void SetSelected(bool selected, bool showSlider)
	{
		SetSelected(selected);
		m_selectedObject.SetActive(selected);
		m_countSlider.gameObject.SetActive(selected && showSlider);
	}

	/// <summary>
	/// Puts the slider where the number of units picked is.
	/// </summary>
	public void SetSliderValuePos()
	{
		int picked = m_baseCount - m_stackItemCount;
		m_countSlider.value = m_canUseMaxCount <= 0 ? 0f : Mathf.Clamp01((float)picked / m_canUseMaxCount);
	}

	/// <summary>
	/// NGUI change of the slider: picks that share of m_canUseMaxCount.
	/// </summary>
	public void OnSliderValueChange()
	{
		ReportPicked(Mathf.RoundToInt(m_countSlider.value * m_canUseMaxCount));
	}

	void ReportPicked(int picked)
	{
		if (OnCountEventFromSlider != null)
		{
			OnCountEventFromSlider(m_selectedStackItem, picked);
		}
	}

	public void SetBaseCount(int count)
	{
		m_baseCount = count;
		m_stackItemCount = count;
		RefreshCount();
	}

	public void ResetCount()
	{
		m_stackItemCount = m_baseCount;
		RefreshCount();
	}

	public void DecreaseCount()
	{
		m_stackItemCount = Math.Max(0, m_stackItemCount - 1);
		RefreshCount();
	}

	public void IncreaseCount()
	{
		m_stackItemCount = Math.Min(m_baseCount, m_stackItemCount + 1);
		RefreshCount();
	}

	public void DecreaseBaseCount()
	{
		m_baseCount = Math.Max(0, m_baseCount - 1);
		RefreshCount();
	}

	public void IncreaseBaseCount()
	{
		m_baseCount++;
		RefreshCount();
	}

	/// <summary>Picks one more unit (one fewer left of the base count): the slider moves there and the units picked are reported, as a move of the slider does.</summary>
	public void DecreaseCountWithBase()
	{
		int picked = m_baseCount - m_stackItemCount;
		if (m_levelupExps.Count > 0 && picked * m_selectedStackItem.Info.KingdomStoneExp >= m_levelupExps[m_levelupExps.Count - 1])
		{
			return;
		}
		DecreaseCount();
		SetSliderValuePos();
		ReportPicked(m_baseCount - m_stackItemCount);
	}

	/// <summary>Puts one picked unit back (the minus mark), the slider and report the same way.</summary>
	public void IncreaseCountWithBase()
	{
		IncreaseCount();
		SetSliderValuePos();
		ReportPicked(m_baseCount - m_stackItemCount);
	}

	void RefreshCount()
	{
		ItemLevelLabel.text = isHasStartCount ? "x" + m_stackItemCount + "/" + m_baseCount : "x" + m_stackItemCount;
		m_baseCountLabel.text = m_baseCount.ToString();
		if (isDisableWhenCountZero)
		{
			GetComponent<UIButton>().isEnabled = m_stackItemCount > 0;
		}
	}

	/// <summary>
	/// The minus mark takes one unit back out.
	/// </summary>
	public void OnClickMinus()
	{
		if (RemoveMaterialEvent != null)
		{
			RemoveMaterialEvent(m_selectedStackItem);
		}
	}
}
