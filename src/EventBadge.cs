using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// An "event" mark on a button, shown while one of its server events is on.
/// </summary>
public class EventBadge : MonoBehaviour
{
	public GameObject m_eventBadge;

	/// <summary>
	/// The server events the mark stands for; null or empty hides it.
	/// </summary>
	public ServerEventType[] serverEventType;

	void Update()
	{
		bool on = serverEventType != null
			&& System.Array.Exists(serverEventType, type => Engine.Instance.EventInfoManager.FindElement(type) != null);
		m_eventBadge.SetActive(on);
	}
}
