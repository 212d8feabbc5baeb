using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Objects a class puts on the camera (its light, its screen effects), made when the class is loaded.</summary>
	public class CameraAttachmentScript : MonoBehaviour
	{
		public GameObject[] m_attachments = new GameObject[0];
	}
}
