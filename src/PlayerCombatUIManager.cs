using UnityEngine;

/// <summary>
/// The player's combo: attacks that end within ComboTime of the previous one count on, a later
/// one starts a new combo.
/// </summary>
public class PlayerCombatUIManager
{
	public const float ComboTime = 1.5f;

	private float m_lastAttackEndTime = float.MinValue;

	public int ComboCount { get; private set; }

	public void EndAttack()
	{
		float now = Time.time;
		ComboCount = now - m_lastAttackEndTime <= ComboTime ? ComboCount + 1 : 1;
		m_lastAttackEndTime = now;
	}
}
