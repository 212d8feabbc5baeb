using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The marker that shows party members where their player is; shown while the body is.
	/// </summary>
	public class CoopIndicator
	{
		private readonly CreatureScript m_creature;

		public CoopIndicator(CreatureScript creature)
		{
			m_creature = creature;
			Visible = true;
		}

		public bool Visible { get; private set; }

		public void Show(bool show)
		{
			Visible = show;
		}
	}
}
