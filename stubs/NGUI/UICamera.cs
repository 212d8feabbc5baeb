// Stand-in for NGUI: UICamera, the UI's event camera; it keeps where the last touch was.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Screen position of the last touch or click.</summary>
	public static Vector2 lastTouchPosition;
	/// <summary>World position of the last touch or click.</summary>
	public static Vector3 lastWorldPosition;
}
