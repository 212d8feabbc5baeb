// Stand-in for NGUI: UIGrid; Reposition lays its active children out in cells, ordered by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells in a row (or column); 0 puts them all in one.</summary>
	public int maxPerLine;
	/// <summary>Set to lay the grid out again on the next Update.</summary>
	public bool repositionNow;

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	/// <summary>Parents the transform under the grid and lays the grid out.</summary>
	public void AddChild(Transform trans)
	{
		if (trans == null)
			return;
		trans.parent = transform;
		Reposition();
	}

	/// <summary>
	/// Puts the children in cells from the grid's origin: along x (down y for a vertical grid),
	/// starting a new line after maxPerLine cells.
	/// </summary>
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
			Reposition();
	}
}
