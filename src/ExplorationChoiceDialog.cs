using Assets.Script.Engine;

/// <summary>
/// The exploration menu: picks the exploration map, which SelectDungeonAction.OnExploration enters.
/// </summary>
public class ExplorationChoiceDialog : DungeonLevelChoiceDialog
{
	protected override void Awake()
	{
		base.Awake();
		OnLevelChoice = Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>().OnExploration;
	}
}
