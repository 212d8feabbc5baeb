using UnityEngine;

/// <summary>
/// One tab of a TabContainer: a toggle with a label and its new, badge and beta marks.
/// </summary>
public class TabButton : MonoBehaviour
{
	public UIToggle toggle;
	public UIButton button;
	public UILabel label;
	public GameObject newIcon;
	public GameObject newBadgeIcon;
	public GameObject betaIcon;

	/// <summary>The tab's picture, shown or hidden by TabContainer.SetTabbuttonText.</summary>
	public GameObject image;

	/// <summary>The background of the selected tab, when the container changes backgrounds.</summary>
	public GameObject selectedBackground;

	public bool newIconVisible
	{
		get { return newIcon.activeSelf; }
		set { newIcon.SetActive(value); }
	}

	public bool betaIconVisible
	{
		get { return betaIcon.activeSelf; }
		set { betaIcon.SetActive(value); }
	}
}
