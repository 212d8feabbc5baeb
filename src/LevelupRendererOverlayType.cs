/*
 * Overlay states, with None at 0 followed by Select, Lock and NeedMore.
 */
using UnityEngine;

public enum LevelupRendererOverlayType
{
	None,
	Select,
	Lock,
	NeedMore
}
