/*
 * Reparents transforms while keeping their local position, rotation and scale, so the child takes
 * the same offset under its new parent.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	public static class TransformLinker
	{
		public static void LinkToParent(GameObject child, GameObject parent)
		{
			LinkToParent(child.transform, parent.transform);
		}

		/// <summary>
		/// 부모와 로컬 위치, 회전, 스케일을 유지하면서 부모에 붙인다.
		/// </summary>
		public static void LinkToParent(Transform childTransform, Transform parentTransform)
		{
			var pos = childTransform.localPosition;
			var qut = childTransform.localRotation;
			var sca = childTransform.localScale;
			// Setting parent keeps the world pose by rewriting the local values, hence the restore
			// below.
			childTransform.parent = parentTransform;
			childTransform.localPosition = pos;
			childTransform.localRotation = qut;
			childTransform.localScale = sca;
		}
	}
}
