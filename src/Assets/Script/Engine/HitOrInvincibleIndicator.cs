/*
 * Tints a target's renderers through a shader keyword and color vector to show either a short hit
 * flash or an open-ended invincibility glow. A caller drives it once per frame through Update,
 * which first counts down any timed flash and then starts or stops the glow when the requested
 * state changes. Both effects share one timer and one color slot. A hit flash that lands while the
 * glow is on replaces the glow color and clears it 0.15 seconds later, and the glow does not come
 * back until the request goes false and then true again.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
public class HitOrInvincibleIndicator
{
    /// <summary>
    /// A negative value means "stay on until turned off", because the countdown only runs while the
    /// timer is positive.
    /// </summary>
    private const float InfiniteIndicatorTime = -1f;
    private readonly GameObject m_target;
    private readonly bool m_onlyCreature;
    private bool m_invincibleIndicating = false;
    /// <summary>
    /// Seconds left on a timed flash, shared by every TurnOn and TurnOff call.
    /// </summary>
    private float m_turnOnIndicatorTime = InfiniteIndicatorTime;

    public HitOrInvincibleIndicator(GameObject target, bool onlyCreature = true)
    {
        m_target = target;
        m_onlyCreature = onlyCreature;
    }

    public void Update(bool needToIndicateInvincible)
    {
        // The countdown runs before the state check, so a flash ending this frame is cleared
        // before the glow can be started in the same frame.
        UpdateTurnOffIndicator();
        UpdateInvincibleIndicator(needToIndicateInvincible);
    }

    private void UpdateTurnOffIndicator()
    {
        if (m_turnOnIndicatorTime > 0f)
        {
            m_turnOnIndicatorTime -= Engine.Instance.DeltaTime;
            if (m_turnOnIndicatorTime <= 0f)
            {
                TurnOff();
            }
        }
    }

    private void UpdateInvincibleIndicator(bool needToIndicateInvincible)
    {
        // Materials are touched only when the request changes, not on every frame of a steady
        // state.
        if (m_invincibleIndicating)
        {
            if (!needToIndicateInvincible)
            {
                m_invincibleIndicating = false;
                StopInvincibleMaterialEffect();
            }
        }
        else
        {
            if (needToIndicateInvincible)
            {
                StartInvincibleMaterialEffect();
                m_invincibleIndicating = true;
            }
        }
    }

    /// <summary>
    /// Returns true, meaning skip, only when filtering is on and the target is not on the
    /// "Creature" layer. NameToLayer gives -1 for an unknown layer name, so in that case every
    /// target is skipped.
    /// </summary>
    private bool IgnoreCreature()
    {
        if (m_onlyCreature)
        {
            if (m_target.layer != LayerMask.NameToLayer("Creature"))
            {
                return true;
            }
        }
        return false;
    }

    private void StartInvincibleMaterialEffect()
    {
        if (IgnoreCreature())
        {
            return;
        }

        TurnOn(new Vector4(2f, 1.4f, 0f, 0.6f), InfiniteIndicatorTime);
        m_turnOnIndicatorTime = InfiniteIndicatorTime;
    }

    private void StopInvincibleMaterialEffect()
    {
        if (IgnoreCreature())
        {
            return;
        }

        TurnOff();
    }

    public void PlayDamageMaterialEffect(bool isMyTeam, bool critical, float thickness = 1)
    {
        if (IgnoreCreature())
        {
            return;
        }

        Vector4 color;
        if (isMyTeam)
        {
            // Multiplying by 2 scales all four components, alpha included: thickness 1 gives alpha
            // 0.2, and thickness 2 gives 0.4.
            color = new Vector4(1f, 0.024f, 0.01f, 0.1f*thickness) * 2;
        }
        else
        {
            color = new Vector4(1f, 0.84f, 0.41f, 0.1f*thickness)*2;
        }
        // The flash is cleared by UpdateTurnOffIndicator once 0.15 seconds of DeltaTime have
        // passed, as long as Update keeps being called.
        TurnOn(color, 0.15f);
    }

    public void Stop()
    {
        StopInvincibleMaterialEffect();
    }

    private void TurnOn(Vector4 color, float turnOnTime)
    {
        m_turnOnIndicatorTime = turnOnTime;
        // Renderers are looked up on every call, so children added after construction are tinted
        // too.
        var renderers = m_target.transform.GetComponentsInChildren<Renderer>();
        foreach (var it in renderers)
        {
            if (it.material.HasProperty(ShaderProperties.DamageValueProperty))
            {
                it.material.EnableKeyword("DAMAGE_EFF_ON");
                it.material.SetVector(ShaderProperties.DamageValueProperty, color);
            }

            else if (it.material.HasProperty(ShaderProperties.ObjectDamageValueProperty))
            {
                it.material.EnableKeyword("DAMAGE_EFF_ON");
                // Materials with the object-style property get half the color. For example, the
                // invincible vector (2, 1.4, 0, 0.6) becomes (1, 0.7, 0, 0.3).
                it.material.SetVector(ShaderProperties.ObjectDamageValueProperty, color*0.5f);
            }
        }
    }

    private void TurnOff()
    {
        // Resetting the timer stops the countdown, so a cleared flash is not turned off a second
        // time.
        m_turnOnIndicatorTime = InfiniteIndicatorTime;
        var renderers = m_target.transform.GetComponentsInChildren<Renderer>();
        foreach (var it in renderers)
        {
            if (it.material.HasProperty(ShaderProperties.DamageValueProperty))
            {
                it.material.DisableKeyword("DAMAGE_EFF_ON");
                it.material.SetVector(ShaderProperties.DamageValueProperty, new Vector4(0f, 0f, 0f, 0f));
            }

            else if (it.material.HasProperty(ShaderProperties.ObjectDamageValueProperty))
            {
                it.material.DisableKeyword("DAMAGE_EFF_ON");
                it.material.SetVector(ShaderProperties.ObjectDamageValueProperty, new Vector4(0f, 0f, 0f, 0f));
            }
        }
    }
}
}
