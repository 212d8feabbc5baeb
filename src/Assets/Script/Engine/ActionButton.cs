/*
 * Lights the action button while the player's groggy-target finder reports a target. A press turns
 * the player toward that target and attacks it with a normal attack. Update has to run the
 * finder's Process before Get reflects the current scene.
 */
namespace Assets.Script.Engine
{
	/// <summary>
	/// The action button: lit while a groggy enemy is near the player; pressing it attacks that
	/// enemy.
	/// </summary>
	public class ActionButton : IActionButton
	{
		private readonly CombatHUDScene m_hudScene;

		public ActionButton(CombatHUDScene hudScene)
		{
			m_hudScene = hudScene;
		}

		public bool Available { get; private set; }

		public void Update()
		{
			CreatureScript player = Engine.Instance.Player;
			if (Util.IsNull(player) || player.GroggyTargetFinder == null)
			{
				Available = false;
				return;
			}
			player.GroggyTargetFinder.Process();
			CreatureScript target;
			GroggyType groggyType;
			// Only the success flag is kept here; OnButtonDown asks the finder again at the moment
			// of the press.
			Available = player.GroggyTargetFinder.Get(out target, out groggyType);
		}

		public void OnButtonDown()
		{
			CreatureScript player = Engine.Instance.Player;
			// Presses are ignored while user control is halted, even when the button is lit.
			if (Util.IsNull(player) || player.GroggyTargetFinder == null || Engine.Instance.UserControlHalt.Halt)
				return;
			CreatureScript target;
			GroggyType groggyType;
			if (!player.GroggyTargetFinder.Get(out target, out groggyType))
				return;
			player.RotationY = CommonMath.GetRotationY(player, target);
			player.NormalAttack(target);
		}

		public void OnButtonUp()
		{
		}
	}
}
