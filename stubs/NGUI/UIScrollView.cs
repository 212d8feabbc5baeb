// Stand-in for NGUI: UIScrollView, a panel whose content can be dragged; nothing is laid out, so
// moving it does nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>Scrolls back to the start.</summary>
	public void ResetPosition()
	{
	}

	/// <summary>Scrolls to a point from 0 to 1 on each axis.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
	}
}
