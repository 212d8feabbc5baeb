namespace Assets.Script.Engine
{
	/// <summary>
	/// The support skill button: pressing it calls the player's support skill (its skill on the
	/// SupportSkill button), once its cooldown allows.
	/// </summary>
	public class SupportSkillButton : IActionButton
	{
		private readonly CombatHUDScene m_hudScene;

		public SupportSkillButton(CombatHUDScene hudScene)
		{
			m_hudScene = hudScene;
		}

		public void Update()
		{
		}

		public void OnButtonDown()
		{
			CreatureScript player = Engine.Instance.Player;
			if (Util.IsNull(player) || Engine.Instance.UserControlHalt.Halt)
				return;
			player.Skill(player.ButtonMapping.Skill2, CombatButtonType.SupportSkill);
		}

		public void OnButtonUp()
		{
		}
	}
}
