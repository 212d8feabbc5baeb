namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// An option that gives an option buff: the buff sits in the creature's option buff
	/// container for as long as this handle lives.
	/// </summary>
	public class AttachOptionBuffHandle : IAttachValueHandle
	{
		private readonly CreatureScript m_creature;
		private readonly OptionBuffTableID m_id;

		public AttachOptionBuffHandle(CreatureScript creature, OptionBuffTableID id)
		{
			m_creature = creature;
			m_id = id;
			m_creature.OptionBuffContainer.Add(id);
		}

		public void Dispose()
		{
			if (!Util.IsNull(m_creature))
				m_creature.OptionBuffContainer.Remove(m_id);
		}
	}
}
