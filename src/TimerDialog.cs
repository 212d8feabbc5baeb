/*
 * Adds a countdown to a NormalDialog: TimerSetData starts it, Update drains it into the slider,
 * and expiry runs the cancel callback before fading out.
 */
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// ok 버튼에 타이머가 있는 다이얼로그
/// 타이머 시간 강제 종료시 취소 버튼을 누르는것처럼 처리 됩니다.
/// </summary>
public class TimerDialog : NormalDialog
{
    /// <summary>
    /// -1 means no timer is running, so Update does nothing until TimerSetData sets it.
    /// </summary>
    private float m_lifeTime = -1;
    private float m_totalLifeTime;

    public UISlider m_timeSlider;
    private void Update()
    {
        if (m_lifeTime == -1)
        {
            return;
        }

        m_lifeTime -= Engine.Instance.DeltaTime;

        // Fraction left, e.g. 10 s total after 2.5 s gives 0.75.
        m_timeSlider.value = m_lifeTime / m_totalLifeTime;

        if (m_lifeTime <= 0f)
        {
            // Reset first so expiry fires once.
            m_lifeTime = -1;
            ForceDestroyDialog();
        }
    }

    private void ForceDestroyDialog()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }

        fadeOutEffect();
    }

    public void TimerSetData(int index, string _title, string _confirmButtonStr, string _infoStr, float lifeTime)
    {
        m_lifeTime = m_totalLifeTime = lifeTime;

        setData(index, _title, _confirmButtonStr, _infoStr);
    }
}
