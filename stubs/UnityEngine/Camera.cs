// Stand-in for the Unity engine: Camera, a perspective view of the scene (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float fieldOfView = 60f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.FindObjects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		/// <summary>The camera draws on the whole screen.</summary>
		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>Viewport x, y (0..1 across the screen) at z units in front of the camera, in the world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>The world point as viewport x, y (0..1 across the screen) and z units in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = local.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			if (halfHeight == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3((local.x / halfWidth + 1f) * 0.5f, (local.y / halfHeight + 1f) * 0.5f, local.z);
		}
	}
}
