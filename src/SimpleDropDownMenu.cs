using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button that shows the chosen entry and opens the list of entries below it (above it with
/// SortDirection.UpDirection). Tapping an entry chooses it, closes the list and reports its index
/// to OnSelect.
/// </summary>
public class SimpleDropDownMenu : MonoBehaviour
{
	/// <summary>Opens and closes the list.</summary>
	public UIButton m_button;
	/// <summary>Shows the chosen entry's text.</summary>
	public UILabel m_selectedLabel;
	/// <summary>Holds the entry rows, copies of m_itemPrefab (a button with a label) m_itemHeight apart.</summary>
	public GameObject m_listRoot;
	public UIButton m_itemPrefab;
	public float m_itemHeight = 40f;
	public SortDirection m_directionType = SortDirection.DownDirection;

	public event Action<int> OnSelect;

	private readonly List<UIButton> m_items = new List<UIButton>();
	private string[] m_entries = new string[0];

	void Awake()
	{
		if (m_button != null)
			EventDelegate.Set(m_button.onClick, () => SetEnable(m_listRoot != null && !m_listRoot.activeSelf));
	}

	/// <summary>Makes a row for each entry and shows the first as chosen (without reporting it); the list is closed.</summary>
	public void SetData(string[] entries)
	{
		ClearItems();
		m_entries = entries;
		for (int i = 0; i < entries.Length; ++i)
		{
			if (m_listRoot == null || m_itemPrefab == null)
				break;
			UIButton item = NGUITools.AddChild(m_listRoot, m_itemPrefab.gameObject).GetComponent<UIButton>();
			float y = m_itemHeight * (i + 1);
			item.transform.localPosition = new Vector3(0f, m_directionType == SortDirection.UpDirection ? y : -y, 0f);
			UILabel label = item.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = entries[i];
			int index = i;
			EventDelegate.Set(item.onClick, () => SelectItem(index, true));
			m_items.Add(item);
		}
		if (entries.Length > 0)
			SelectItem(0, false);
		SetEnable(false);
	}

	/// <summary>Opens (true) or closes the list.</summary>
	public void SetEnable(bool open)
	{
		if (m_listRoot != null)
			m_listRoot.SetActive(open);
	}

	/// <summary>Shows the entry as chosen and closes the list; notify also reports it.</summary>
	public void SelectItem(int index, bool notify)
	{
		if (index < 0 || index >= m_entries.Length)
			return;
		if (m_selectedLabel != null)
			m_selectedLabel.text = m_entries[index];
		SetEnable(false);
		if (notify)
			Notify(index);
	}

	protected virtual void Notify(int index)
	{
		if (OnSelect != null)
			OnSelect(index);
	}

	/// <summary>Removes the entry rows.</summary>
	protected void ClearItems()
	{
		foreach (UIButton item in m_items)
		{
			if (item != null)
				Destroy(item.gameObject);
		}
		m_items.Clear();
		m_entries = new string[0];
	}
}
