using UnityEngine;

/// <summary>
/// The shop's mileage rewards, shown over the shop.
/// </summary>
public class MileageRewardPopup : MonoBehaviour
{
	public void OpenDialog()
	{
		gameObject.SetActive(true);
	}

	public void OnButtonClick(GameObject target)
	{
		gameObject.SetActive(false);
	}
}
