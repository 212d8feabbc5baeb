using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// One buff icon of the HUD: the icon of its buff, and its animation (coming in, blinking
/// before it runs out, going).
/// </summary>
public class BuffComponent : MonoBehaviour
{
	public enum BuffIconAnimation
	{
		Start,
		Blink,
		End
	}

	public UISprite m_sprite;

	/// <summary>The handle the HUD knows this icon by.</summary>
	public readonly Handle m_uniqueHandle = new Handle();

	public BuffTypeID m_buffTypeID = BuffTypeID.Invalid;
	public BuffIconAnimation State { get; private set; }

	public void SetSprite(BuffTypeID id, string iconURL)
	{
		m_buffTypeID = id;
		if (m_sprite != null)
			m_sprite.spriteName = iconURL;
	}

	public void SetState(BuffIconAnimation state)
	{
		State = state;
		if (m_sprite != null)
			m_sprite.alpha = state == BuffIconAnimation.End ? 0f : 1f;
	}
}
