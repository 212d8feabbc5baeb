namespace Assets.Script.Engine
{
	/// <summary>
	/// The normal attack button: while it is held the player keeps attacking, the next blow of
	/// the combo following each one.
	/// </summary>
	public class AttackButton : IActionButton
	{
		private bool m_pressed;

		public void Update()
		{
			if (!m_pressed || Engine.Instance.UserControlHalt.Halt)
				return;
			Attack();
		}

		private static void Attack()
		{
			CreatureScript player = Engine.Instance.Player;
			if (Util.IsNull(player) || player.IsDead)
				return;
			if (player.CurrentStateType == CreatureStateType.Attack && !player.IsNormalAttacking)
				return;
			player.NormalAttack();
		}

		public void OnButtonDown()
		{
			m_pressed = true;
			Engine.Instance.AttackButtonPressed = true;
			Attack();
		}

		public void OnButtonUp()
		{
			m_pressed = false;
			Engine.Instance.AttackButtonPressed = false;
		}
	}
}
