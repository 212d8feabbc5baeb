/*
 * Switches a creature between a "stand" and a "disable" action. When activated, it can also spawn
 * the effect of the active hall-of-fame event at an offset from the object. Every instance starts
 * deactivated in Awake, the effect handle is ticked each frame, and the effect is released on
 * destroy.
 */
using Assets.Script.Engine;
using UnityEngine;
using CreatureScript = Assets.Script.Engine.CreatureScript;

public class HalidomScript : MonoBehaviour
{
    public bool m_isActivatedEffect;
    
    [When("m_isActivatedEffect", true)]
    public Vector3 m_activatedEffectOffset;

    private CreatureScript m_creature;
    private bool m_activated;
    private readonly ManualEffectHandle m_effectHandle = new ManualEffectHandle();
    
    private void Awake()
    {
        m_creature = GetComponent<CreatureScript>();
        // Starting deactivated also plays "disable" on the creature and releases any effect.
        DeActivate();
    }

    private void OnDestroy()
    {
        ReleaseActivatedEffect();
    }

    private void Update()
    {
        m_effectHandle.Update();   
    }

    public void Activate()
    {
        m_activated = true;

		if (m_creature != null) {
			m_creature.Acting("stand",false);
		}
        CreateActivatedEffect();
    }

    public void DeActivate()
    {
        m_activated = false;
        
		if (m_creature != null) {
			m_creature.Acting("disable",false);
		}
        ReleaseActivatedEffect();
    }

    public bool IsActivated
    {
        get { return m_activated; }
    }

    private void CreateActivatedEffect()
    {
        // Releasing first means repeated Activate calls leave at most one effect alive.
        ReleaseActivatedEffect();
        
        if (!m_isActivatedEffect)
            return;
        
        var hallOfFameInfo = Engine.Instance.EventInfoManager.GetActivatedHallOfFameInfo();
        // With no active event, activation spawns no effect.
        if (hallOfFameInfo == null)
            return;
        
        // The offset is added in world space, so it does not turn with the object's rotation.
        m_effectHandle.Create(hallOfFameInfo.Ui_Effect, transform.position + m_activatedEffectOffset);
    }

    private void ReleaseActivatedEffect()
    {
		m_effectHandle.Release();
    }
}
