/*
 * Builds the daily attendance board and runs a small click-driven state machine. Init fills every
 * renderer with its day's reward and marks past days. m_nState then moves from 0 to 1 when today's
 * animation starts and to 2 when it ends. A click closes the dialog only at state 2, and clicks
 * before the background loads or during the animation do nothing. SetFirstTime must be called
 * before Start to change how the board opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class AttendDialog : BaseAttendDialog {
    private enum EState
    {
        Init,
        Complete,
    }

    [SerializeField]
    AttendRenderer m_attendRendererSmallType;

    [SerializeField]
    AttendRenderer m_attendRendererBigType;

    [SerializeField]
    UILabel m_titleLabel;

    [SerializeField]
    UILabel m_infoLabel;

    [SerializeField]
    UILabel m_clickLabel;

    bool m_bFirstTime = false;
    int m_nState = 0;

    protected override void Awake()
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AttendEvent);
        m_infoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardSendMailBox);

        m_clickLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TouchScreen);
        SetBackGround("AttendEventBack");
    }

    protected override void Start()
    {
        OnBuildIt();
        Init();
    }

    protected override AttendRenderer MakeInstance(int nIndex)
    {
        // Every seventh day uses the big renderer. Index 6 gives (6+1)%7 == 0 and index 5 gives 6,
        // so days 7, 14 and 21 are big.
        AttendRenderer objRenderer = ((nIndex+1) % 7) == 0 ? m_attendRendererBigType : m_attendRendererSmallType;
        return GameObject.Instantiate(objRenderer);
    }

    IEnumerator AnimationStart()
    {
        // The first-time path waits half a second before stamping today's reward, while the other
        // path waits one frame.
        if (m_bFirstTime)
            yield return new WaitForSeconds(0.5f);
        else
            yield return null;

        int todayRendererIndex = Assets.Script.Engine.Engine.Instance.AttendCount - 1;
        AttendRenderer objRenderer = GetRenderer(todayRendererIndex);
        if (objRenderer != null)
        {
            objRenderer.RewardState(m_bFirstTime);
            objRenderer.OnEnableSelectEffect(false);
        }

        m_nState++;
    }

    void Init()
    {
        int todayRendererIndex = Assets.Script.Engine.Engine.Instance.AttendCount - 1;

        for (int i = 0; i < RendererCount; i++)
        {
            AttendRenderer objRenderer = GetRenderer(i);
            if (objRenderer == null)
                continue;

            AttendInfo info = AttendTable.GetInfo(Assets.Script.Engine.Engine.Instance.AttendRewardID, i + 1);
            if (info != null)
            {
                objRenderer.SetData(info.m_rewardType, info.m_count);
                objRenderer.SetDay(i + 1);
            }

            // With AttendCount 3, indices 0 and 1 get the claimed look here, and index 2, today,
            // gets the select effect instead. AnimationStart later stamps index 2 and clears its
            // highlight.
            if ((i + 1) < Assets.Script.Engine.Engine.Instance.AttendCount)
            {
                objRenderer.RewardState(false);
            }

            if (todayRendererIndex == i)
            {
                objRenderer.OnEnableSelectEffect(true);
            }
        }

        // Without the first-time flag the animation starts at once. With it, the dialog waits at
        // state Init for the first click.
        if (!m_bFirstTime)
        {
            OnEntranceState();
        }
    }

    public void OnClickStep()
    {
        if (!IsLoadedBackGround)
            return;

        if (m_nState == (int)EState.Init)
        {
            OnEntranceState();
        }
        else if (m_nState == 2)
        {
            fadeOutEffect();
        }
    }
    void OnEntranceState()
    {
        StartCoroutine(AnimationStart());
        m_nState++;
    }

    public void SetFirstTime(bool bFirst)
    {
        m_bFirstTime = bFirst;
    }
}
