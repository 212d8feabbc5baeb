// Stand-in for NGUI: NGUIMath, the UI's arithmetic.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>The colour of 0xRRGGBBAA.</summary>
	public static Color HexToColor(uint val)
	{
		return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
	}

	/// <summary>
	/// The box around the widgets in the object and under it, in the object's local space; a zero
	/// box at its origin if there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
			return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			// The pivot's place in the widget: 0, 0.5 or 1 from its left and from its bottom.
			float px = (int)w.pivot % 3 * 0.5f;
			float py = 1f - (int)w.pivot / 3 * 0.5f;
			for (int corner = 0; corner < 4; ++corner)
			{
				Vector3 local = new Vector3(((corner & 1) - px) * w.width, ((corner >> 1) - py) * w.height, 0f);
				Vector3 p = trans.InverseTransformPoint(w.transform.TransformPoint(local));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>
	/// Resizes the widget as a drag of (x, y) on the given handle would, its size kept between the
	/// minimum and the maximum; the edge opposite the handle stays put.
	/// </summary>
	public static void ResizeWidget(UIWidget w, UIWidget.Pivot pivot, float x, float y, int minWidth, int minHeight, int maxWidth, int maxHeight)
	{
		// Whether the handle is on the right (+1), the left (-1) or neither, and likewise top/bottom.
		int sx = (int)pivot % 3 - 1;
		int sy = 1 - (int)pivot / 3;
		w.width = Mathf.Clamp(w.width + Mathf.RoundToInt(sx * x), minWidth, maxWidth);
		w.height = Mathf.Clamp(w.height + Mathf.RoundToInt(sy * y), minHeight, maxHeight);
	}
}
