using UnityEngine;

/// <summary>
/// The combat HUD's panel for the changing battle information (shown in some modes).
/// </summary>
public class CombatHUDDynamicBathInfo : MonoBehaviour
{
	public void Initialize()
	{
		SetActive(false);
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
