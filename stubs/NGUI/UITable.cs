// Stand-in for NGUI: UITable; Reposition stacks its active children downward, ordered by name, each
// taking the height of its widget.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public void Reposition()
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

		float y = 0f;
		foreach (Transform child in list)
		{
			child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
			UIWidget widget = child.GetComponent<UIWidget>();
			y -= widget != null ? widget.height : 0f;
		}
	}
}
