// Stand-in for NGUI: UIPanel, a group of widgets with a depth and a clip offset; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public Vector2 clipOffset;

	/// <summary>Redraws the panel; with nothing drawn there is nothing to do.</summary>
	public void Refresh()
	{
	}
}
