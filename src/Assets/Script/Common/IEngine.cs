using Assets.Script.Engine;

namespace Assets.Script.Common
{
	/// <summary>The parts of the engine that scene logic and result dialogs reach through this view.</summary>
	public interface IEngine
	{
		UIContainer UIContainer { get; }
		SceneLogicType SceneLogicType { get; set; }
		AutoGameMode AutoGameMode { get; set; }
		EventInfoManager EventInfoManager { get; }
		EventUIManager EventUIManager { get; }
		void Vibrate();
	}
}
