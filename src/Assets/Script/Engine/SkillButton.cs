/*
 * Drives the player's Skill1 or Skill2 button. If the mapped skill has a detach hit, the button
 * works in press mode: the skill starts on button down and the detach wait ends on button up.
 * Otherwise the skill fires on release. The mode is fixed when the button is built.
 */
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	public class SkillButton : IActionButton
	{
		private readonly CombatButtonType m_buttonType;
		private readonly bool m_pressType;

		public SkillButton(CombatButtonType buttonType)
		{
			m_buttonType = buttonType;

			if (Engine.Instance.Player.GetSkill(skillId).HasDetachHit)
			{
				m_pressType = true;
			}
		}

		/// <summary>
		/// Read from the current button mapping on each use; any other button type gives -1.
		/// </summary>
		private int skillId
		{
			get
			{
				switch (m_buttonType)
				{
					case CombatButtonType.Skill1:
                        return Engine.Instance.Player.ButtonMapping.Skill1;

					case CombatButtonType.Skill2:
                        return Engine.Instance.Player.ButtonMapping.Skill2;

					default:
						return -1;
				}
			}
		}

		public void Update()
		{
			if (m_pressType)
			{
				AvoidPress();
			}
		}

		private void AvoidPress()
		{
		}

		public void OnButtonDown()
		{
			// Disables the command skill manager and sets the continue skill before any skill
			// starts.
			Engine.Instance.Player.CommandSkillManager.SetDisable();

			Engine.Instance.Player.SetContinueSkill(skillId);

			if (m_pressType)
			{
				StartSkill();
			}
		}

		public void OnButtonUp()
		{
			if (m_pressType)
			{
				EndSkill();
			}
			else
			{
				UseSkill();
			}

			// Runs after the skill or end call in both modes.
			Engine.Instance.Player.ReleaseContinueSkill();
		}

		public void OnButtonDoubleClick()
		{
		}

		private void UseSkill()
		{
			Engine.Instance.Player.Skill(skillId, m_buttonType, -1, null);
		}

		private void StartSkill()
		{
			Engine.Instance.Player.Skill(skillId, m_buttonType, -1, null);
		}

		private void EndSkill()
		{
			Engine.Instance.Player.DetachWaitOver();
		}
	}
}
