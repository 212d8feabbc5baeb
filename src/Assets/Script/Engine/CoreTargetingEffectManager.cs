namespace Assets.Script.Engine
{
	/// <summary>
	/// The mark shown on a monster while it goes for the defended core; shown and hidden on
	/// request.
	/// </summary>
	public class CoreTargetingEffectManager
	{
		private readonly CreatureScript m_creature;

		public CoreTargetingEffectManager(CreatureScript creature)
		{
			m_creature = creature;
		}

		public bool Shown { get; private set; }

		public void ShowHide(bool shouldShow)
		{
			Shown = shouldShow;
		}
	}
}
