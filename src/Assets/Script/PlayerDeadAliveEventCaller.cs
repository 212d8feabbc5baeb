using System;
using Assets.Script.Engine;

namespace Assets.Script
{
	/// <summary>Watches the player and raises OnPlayerDead when it dies and OnPlayerAlive when it lives again.</summary>
	public class PlayerDeadAliveEventCaller
	{
		private bool m_wasDead;

		public event Action OnPlayerDead;
		public event Action OnPlayerAlive;

		public void Update()
		{
			CreatureScript player = Engine.Engine.Instance.Player;
			if (Util.IsNull(player))
				return;
			bool dead = player.IsDead;
			if (dead == m_wasDead)
				return;
			m_wasDead = dead;
			if (dead && OnPlayerDead != null)
				OnPlayerDead();
			else if (!dead && OnPlayerAlive != null)
				OnPlayerAlive();
		}
	}
}
