using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A scrolling list that shows a data list through the row objects under it: each row gets
/// onInitializeItem with the data of its index, and the rows past the end of the data are hidden.
/// </summary>
public class UIWrapContentEx : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex, object data);

	public OnInitializeItem onInitializeItem;

	/// <summary>
	/// Distance between two rows, down the list.
	/// </summary>
	public int itemSize = 100;

	List<object> m_datas = new List<object>();

	int m_totalDataCount;

	/// <summary>
	/// The number of data entries that the rows show; 0 hides every row.
	/// </summary>
	public int totalDataCount
	{
		get { return m_totalDataCount; }
		set
		{
			m_totalDataCount = value;
			InitializeItems();
		}
	}

	/// <summary>
	/// Shows that data. lockPosition keeps the list where it is scrolled to; otherwise it goes back to
	/// the top.
	/// </summary>
	public void SetDatas<T>(IEnumerable<T> datas, bool lockPosition = false)
	{
		m_datas = datas.Cast<object>().ToList();
		m_totalDataCount = m_datas.Count;
		if (!lockPosition)
		{
			ResetAllPosition();
		}
		else
		{
			InitializeItems();
		}
	}

	/// <summary>
	/// Puts the rows back at the top of the list, each showing the data of its place.
	/// </summary>
	public void ResetAllPosition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = new Vector3(0f, -i * itemSize, 0f);
		}
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		if (scrollView != null)
		{
			scrollView.ResetPosition();
		}
		InitializeItems();
	}

	/// <summary>
	/// The rows that show data.
	/// </summary>
	public List<Transform> GetActiveRenderers()
	{
		List<Transform> renderers = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform row = transform.GetChild(i);
			if (row.gameObject.activeSelf)
			{
				renderers.Add(row);
			}
		}
		return renderers;
	}

	/// <summary>
	/// Sorts the data; refresh shows the new order at once.
	/// </summary>
	public void Sort<T>(Comparison<T> comparison, bool refresh = false)
	{
		m_datas.Sort((x, y) => comparison((T)x, (T)y));
		if (refresh)
		{
			InitializeItems();
		}
	}

	/// <summary>
	/// Sorts the data by that key, keeping the order of equal keys.
	/// </summary>
	public void SortStable<T, TKey>(Func<T, TKey> key)
	{
		m_datas = m_datas.OrderBy(x => key((T)x)).ToList();
		InitializeItems();
	}

	void InitializeItems()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject row = transform.GetChild(i).gameObject;
			if (i < m_totalDataCount && i < m_datas.Count)
			{
				row.SetActive(true);
				if (onInitializeItem != null)
				{
					onInitializeItem(row, i, i, m_datas[i]);
				}
			}
			else
			{
				row.SetActive(false);
			}
		}
	}
}
