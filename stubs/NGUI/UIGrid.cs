// Stand-in for NGUI: UIGrid; Reposition lays its active children out in one row of cells, ordered
// by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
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

	/// <summary>Puts the children in cells along x from the grid's origin.</summary>
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		for (int x = 0; x < list.Count; ++x)
			list[x].localPosition = new Vector3(cellWidth * x, 0f, list[x].localPosition.z);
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
