// Stand-in for NGUI: NGUITools, helpers on the UI's objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab under the parent, at the parent's origin with no rotation and a scale
	/// of one, in the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>One more than the highest depth of the widgets in the object and under it.</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>The first component of that type on the object or on one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	/// <summary>Whether the script is enabled on an active object.</summary>
	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	/// <summary>Fits the object's box collider to its widget; there are no colliders here.</summary>
	public static void UpdateWidgetCollider(GameObject go)
	{
	}
}
