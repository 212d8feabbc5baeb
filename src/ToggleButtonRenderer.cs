/*
 * Wraps a toggle button's selected sprite, its enabled state and a click callback that StateChange
 * forwards.
 */
using UnityEngine;
using System;

public class ToggleButtonRenderer : MonoBehaviour
{
    public UISprite m_selectedSprite;
    public UIButton m_button;
    public Action<GameObject> OnClickEvent;

    public void SetData(bool state)
    {
        if (state)
        {
            m_selectedSprite.alpha = 1f;
        }
        else
        {
            // Deselected keeps a near-zero alpha of 0.01 rather than 0.
            m_selectedSprite.alpha = 0.01f;
        }
    }

    public void IsEnabled(bool state)
    {
        m_button.isEnabled = state;
    }

    private void StateChange(GameObject target)
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(target);
        }
    }
}
