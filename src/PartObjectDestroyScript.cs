/*
 * Breaks off a child part of a creature once its HP ratio falls to m_hpRate or lower. Whether this
 * instance can ever do so is rolled once in Awake with Util.RandomSuccess(m_percent); Update then
 * polls HP each frame and calls Activate on the first qualifying frame.
 */
using Assets.Script.Engine;
using UnityEngine;

public class PartObjectDestroyScript : MonoBehaviour
{
	public GameObject m_partToDestory;
	public GameObject m_destroyEffect;
	[Range(0.0f, 1.0f)]
	public float m_hpRate = 0.5f;
	public bool m_defeatMotion;
	public int m_percent = 60;

	private bool m_enabled;
	private CreatureScript m_creature;

	private void Awake()
	{
		m_creature = gameObject.GetComponent<CreatureScript>();
		// If this roll fails, the part stays for this object's whole lifetime, because there is no
		// other roll.
		if( Util.RandomSuccess(m_percent) ){
			m_enabled = true;
		}
	}

	private void Activate(CreatureScript activator)
	{
		if (m_partToDestory == null)
		{
			return;
		}
		if (m_destroyEffect != null)
		{
			GameObjectPool.Instantiate(m_destroyEffect, m_partToDestory.transform.position, Quaternion.identity, false);
		}
		// When m_defeatMotion is set, the defeat reaction is played on the creature that owns this
		// script, because Update is the only caller and it passes m_creature.
		Destroy(m_partToDestory);
		if (m_defeatMotion)
		{
			if (activator.IsUnderMyControl)
			{
				// DefeatがGuardDefeatの場合、RemoveBufferされるので修正の必要はなし
				activator.OnDealResult(activator.RotationY, DefeatType.GuardDefeat, GroggyType.None);
			}
		}
		// Clearing the reference stops Update from calling Activate again.
		m_partToDestory = null;
	}

	private void Update()
	{
		if (m_partToDestory == null)
		{
			return;
		}
		if (!m_enabled)
		{
			return;
		}
		if (m_creature == null)
		{
			return;
		}
		// With m_hpRate 0.5, the part breaks on the first frame that HpRate is 0.5 or less.
		if (m_creature.HpRate <= m_hpRate)
		{
			Activate(m_creature);
		}
	}
}
