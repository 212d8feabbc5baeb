// Stand-in for NGUI: UIRoot, the root of the UI with the virtual screen size it lays out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	public int manualHeight = 720;

	/// <summary>The height the UI is laid out for.</summary>
	public int activeHeight
	{
		get { return manualHeight; }
	}
}
