/*
 * Marks a rescue destination. On Start it can direct the local player to auto-move toward this
 * point. When a creature enters its trigger, the creature is flagged as rescue-completed, the
 * player's movement toward the point stops, and a rescued non-player can be dismissed.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

public class RescuePointScript : NetIDScript
{
	public bool m_hideIndicator;
	public bool m_dismissWhenEnter;
	public float m_dismissDelay;

	private void Start()
	{
		// The auto-move is skipped when the indicator is hidden or no player exists yet.
		if (!m_hideIndicator && Engine.Instance.Player != null)
		{
			if( NetID == NetID.Invalid ) {
				Debug.LogError( "Auto Go To NetID is invalid : " + name );
				return; // 候補スポーンもQ候補スポーンもNetIDは0設定されているので、何かしらに設定されるまでは処理が移行しないようにします。
			}
			Engine.Instance.Player.AutoGoTo(NetID, transform.position, true);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// These checks let through only tagged, non-monster creatures. CharacterController
		// colliders are dropped first, so each creature is handled through its other collider.
		if (other is CharacterController)
		{
			return;
		}
		if (!other.CompareTag("Creature"))
		{
			return;
		}
		CreatureScript cs = other.gameObject.GetComponent<CreatureScript>();
		if (Util.IsNull(cs))
		{
			return;
		}
		if (CreatureTypeHelper.IsMonsterType(cs.CreatureType))
		{
			return;
		}

		// This applies to the player and NPCs alike, before the two branches below.
		cs.RescueCompleted = true;		// 救助完了判定
		if (cs.NetID == Engine.Instance.Player.NetID)
		{
			if (Engine.Instance.Player != null)
			{
				Engine.Instance.Player.StopGoTo(NetID);
			}
		}
		// CNPCが入ったら退場する設定の場合
		else if (m_dismissWhenEnter && cs.Rescued)
		{
			cs.Dismiss(m_dismissDelay);
		}
	}
}
