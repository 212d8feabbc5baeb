using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tabs made from a TabButton prefab; one is selected at a time, and OnTabSelected gets
/// the index of each selection.
/// </summary>
public class TabContainer : MonoBehaviour
{
	[SerializeField]
	TabButton m_tabButtonPrefab;

	[SerializeField]
	UIGrid m_grid;

	public List<TabButton> tabbuttons = new List<TabButton>();

	public event Action<int> OnTabSelected;

	int m_selectedIndex = -1;

	bool m_changeBackgroundImage;

	public IEnumerable<TabButton> listTabbuttons
	{
		get { return tabbuttons; }
	}

	/// <summary>
	/// Setting it selects that tab. OnTabSelected hears of it when the tab's toggle turns on: at
	/// once, or for a new tab when its toggle starts; selecting the selected tab again is not told.
	/// </summary>
	public int selectedTabbuttonIndex
	{
		get { return m_selectedIndex; }
		set
		{
			m_selectedIndex = value;
			SyncToggles();
		}
	}

	/// <summary>
	/// Gives the tabs these texts, one tab a text, reusing the tabs there are and adding more as
	/// needed. visibleImage shows each tab's picture; changeBackgroundImage gives the selected tab
	/// its own background.
	/// </summary>
	public void SetTabbuttonText(string[] texts, bool visibleImage = true, bool changeBackgroundImage = false)
	{
		m_changeBackgroundImage = changeBackgroundImage;
		for (int i = 0; i < texts.Length; i++)
		{
			if (i < tabbuttons.Count)
			{
				tabbuttons[i].label.text = texts[i];
			}
			else
			{
				AddTabbutton(texts[i]);
			}
			if (tabbuttons[i].image != null)
			{
				tabbuttons[i].image.SetActive(visibleImage);
			}
		}
		InvalidateTabbuttons();
	}

	public void AddTabbutton(string text)
	{
		GameObject parent = m_grid != null ? m_grid.gameObject : gameObject;
		TabButton tab = NGUITools.AddChild(parent, m_tabButtonPrefab.gameObject).GetComponent<TabButton>();
		tab.label.text = text;
		tab.toggle.onChange.Add(new EventDelegate(() =>
		{
			if (tab.toggle.value)
			{
				OnToggleChanged(tab.gameObject);
			}
		}));
		tabbuttons.Add(tab);
	}

	public void RemoveTab(int index)
	{
		Destroy(tabbuttons[index].gameObject);
		tabbuttons.RemoveAt(index);
		if (m_selectedIndex >= tabbuttons.Count)
		{
			m_selectedIndex = tabbuttons.Count - 1;
		}
		InvalidateTabbuttons();
	}

	public void ClearAll()
	{
		foreach (TabButton tab in tabbuttons)
		{
			Destroy(tab.gameObject);
		}
		tabbuttons.Clear();
		m_selectedIndex = -1;
	}

	/// <summary>
	/// Lays the row out again and sets the toggles to the selection.
	/// </summary>
	public void InvalidateTabbuttons()
	{
		SyncToggles();
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	/// <summary>
	/// Sets each tab's toggle and selected background to the selection.
	/// </summary>
	void SyncToggles()
	{
		for (int i = 0; i < tabbuttons.Count; i++)
		{
			tabbuttons[i].toggle.Set(i == m_selectedIndex);
			ShowSelectedBackground(i);
		}
	}

	/// <summary>
	/// The toggle of that tab turned on: selects it unless it is the selected one, and tells
	/// OnTabSelected.
	/// </summary>
	public void OnToggleChanged(GameObject tabObject)
	{
		int index = tabbuttons.FindIndex(tab => tab.gameObject == tabObject);
		if (index < 0)
		{
			return;
		}
		if (index != m_selectedIndex)
		{
			selectedTabbuttonIndex = index;
		}
		if (OnTabSelected != null)
		{
			OnTabSelected(index);
		}
	}

	void ShowSelectedBackground(int index)
	{
		if (tabbuttons[index].selectedBackground != null)
		{
			tabbuttons[index].selectedBackground.SetActive(m_changeBackgroundImage && index == m_selectedIndex);
		}
	}
}
