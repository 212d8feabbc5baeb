// Stand-in for NGUI: UIWidgetContainer, the base of grids, tables, buttons, toggles and progress
// bars.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
	/// <summary>The active children, ordered by name (what a grid or table lays out).</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf)
				list.Add(child);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}
