using UnityEngine;

/// <summary>
/// The chat event button on the combat HUD.
/// </summary>
public class ChatEventButton : MonoBehaviour
{
}
