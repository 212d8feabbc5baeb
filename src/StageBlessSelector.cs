using UnityEngine;

/// <summary>
/// The four stage blessings offered before a battle, one toggle button each.
/// </summary>
public class StageBlessSelector : MonoBehaviour
{
	public UIContainerProxy[] buttons;

	/// <summary>
	/// Turns every blessing off and locks it (e.g. in the tutorial).
	/// </summary>
	public bool forceDisableAll;

	/// <summary>
	/// Shows the blessings of that stage; with applySelection the toggles take the saved choice
	/// (one entry a blessing), else they start off.
	/// </summary>
	public void Setup(StageBlessKey key, bool[] savedSelection, bool applySelection = true)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].button.isEnabled = !forceDisableAll;
			buttons[i].toggle.value = !forceDisableAll && applySelection && i < savedSelection.Length && savedSelection[i];
		}
	}

	public bool IsSelected(int index)
	{
		return !forceDisableAll && buttons[index].toggle.value;
	}
}
