using UnityEngine;

/// <summary>
/// The camera of the NGUI event camera in the scene.
/// </summary>
public static class UICameraSingleton
{
	static Camera s_camera;

	public static Camera Camera
	{
		get
		{
			if (s_camera == null)
			{
				UICamera uiCamera = Object.FindObjectOfType(typeof(UICamera)) as UICamera;
				if (uiCamera != null)
				{
					s_camera = uiCamera.GetComponent<Camera>();
				}
			}
			return s_camera;
		}
	}
}
