// Stand-in for NGUI: UITable; Reposition stacks its active children downward, ordered by name, each
// taking the height of its widget.
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in GetChildList())
		{
			child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
			UIWidget widget = child.GetComponent<UIWidget>();
			y -= widget != null ? widget.height : 0f;
		}
	}
}
