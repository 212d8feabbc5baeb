/// <summary>
/// The container of the start scene's UI root, with its loading and start panels.
/// </summary>
public class UIContainerStartScene : UIContainer
{
}
