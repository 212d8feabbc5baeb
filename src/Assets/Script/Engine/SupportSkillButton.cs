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

		/// <summary>The button shows the support skill's cool time left, and is usable once it has run out.</summary>
		public void Update()
		{
			CreatureScript player = Engine.Instance.Player;
			if (Util.IsNull(player) || player.CooltimeManager == null)
				return;
			CooltimeManager cooltime = player.CooltimeManager;
			float total = cooltime.GetCoolTime(CombatButtonType.SupportSkill);
			float remain = cooltime.GetRemainTime(CombatButtonType.SupportSkill);
			m_hudScene.SetButtonStatus(CombatButtonType.SupportSkill, !cooltime.IsCooling(CombatButtonType.SupportSkill),
				remain > 0f ? UnityEngine.Mathf.CeilToInt(remain).ToString() : string.Empty, total > 0f ? remain / total : 0f, true, 0);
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
