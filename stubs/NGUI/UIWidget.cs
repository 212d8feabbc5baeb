// Stand-in for NGUI: UIWidget, a rectangle of the UI with a colour, size, depth and pivot; nothing
// is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public int depth;

	/// <summary>The alpha is the colour's.</summary>
	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>Marks the widget to be drawn again; nothing is drawn.</summary>
	public void SetDirty()
	{
	}

	/// <summary>Sizes the widget to its art, one pixel a unit; there is no art, so the size stays.</summary>
	public void MakePixelPerfect()
	{
	}
}
