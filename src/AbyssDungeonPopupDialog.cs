/// <summary>
/// Explains the abyss dungeon.
/// </summary>
public class AbyssDungeonPopupDialog : CloseOnClickDialog
{
	public void SetData()
	{
		gameObject.SetActive(true);
	}
}
