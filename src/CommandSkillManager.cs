using Assets.Script.Engine;

/// <summary>
/// The command button of a player: a situation (a guard, a knockdown...) lights it with a skill
/// for a few seconds; pressing it then launches that skill.
/// </summary>
public class CommandSkillManager : ICommandSkillManager
{
	private readonly CreatureScript m_creature;
	private int m_skillID = -1;
	private float m_remainTime;

	public CommandSkillManager(CreatureScript creature)
	{
		m_creature = creature;
	}

	public bool ButtonEnabled
	{
		get { return m_skillID >= 0 && m_remainTime > 0f; }
	}

	public float SkillRange
	{
		get
		{
			AttackTable.Attack skill = m_creature.GetSkill(m_skillID);
			return skill != null ? skill.m_range : float.MaxValue;
		}
	}

	public void SetEnable(int skillID, float buttonEnableTime)
	{
		m_skillID = skillID;
		m_remainTime = buttonEnableTime;
	}

	public void SetDisable()
	{
		m_skillID = -1;
		m_remainTime = 0f;
	}

	/// <summary>Launches the lit skill; false when the button is not lit or the skill cannot start.</summary>
	public bool Launch()
	{
		if (!ButtonEnabled)
			return false;
		int skillID = m_skillID;
		if (!m_creature.Skill(skillID, CombatButtonType.Command))
			return false;
		SetDisable();
		return true;
	}

	public void Update()
	{
		if (m_remainTime > 0f)
			m_remainTime -= Engine.Instance.DeltaTime;
	}
}
