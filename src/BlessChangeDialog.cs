/*
 * Shows a side-by-side comparison between a previously held bless, which the caller passes in as
 * an icon name and a text, and the bless the event manager reports as currently activated, under
 * localized captions. SetData stores the confirm callback before it fills anything, so the
 * callback is in place even when no activated info exists. Every click routed to OnClickEvent
 * closes the dialog, and only the confirm button runs the callback first.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class BlessChangeDialog : DialogComponent
{
    public UITextureLoaderFromAssetBundle m_prevIconTexture;
    public UITextureLoaderFromAssetBundle m_nextIconTexture;

    public UILabel m_titleLabel;

    public UILabel m_prevTitleLabel;
    public UILabel m_nextTitleLabel;

    public UILabel m_precBlessInfoLabel;
    public UILabel m_nextBlessInfoLabel;

    public UILabel m_changeNotice1Label;
    public UILabel m_changeNotice2Label;

    public UILabel m_confirmButtonLabel;

    public UIButton m_closeButton;
    public UIButton m_confirmButton;

    /// <summary>
    /// Held from SetData until a confirm click; it stays null if SetData is never called, and then
    /// confirming only closes the dialog.
    /// </summary>
    private Action OnConfirmEvent;

    public void SetData(string prevIconURL, string prevString, Action onConfirmEvent)
    {
        this.OnConfirmEvent = onConfirmEvent;
        SetLabels();
        SetBlessInfos(prevIconURL, prevString);
    }

    private void SetLabels()
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessTitle);

        m_prevTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessPrevTitle);
        m_nextTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessNextTitle);

        m_changeNotice1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessChangeNotice1);
        m_changeNotice2Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessChangeNotice2);

        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
    }

    private void SetBlessInfos(string prevIconURL, string prevString)
    {
        // When no hall-of-fame info is active, this returns before setting any icon or
        // description, so both sides stay empty, including the previous side whose data the caller
        // did supply.
        HallOfFameInfo info = Engine.Instance.EventInfoManager.GetActivatedHallOfFameInfo();
        if (info == null)
            return;

        m_prevIconTexture.SetTextureName(prevIconURL);
        m_nextIconTexture.SetTextureName(info.Select_Icon);

        m_precBlessInfoLabel.text = prevString;
        m_nextBlessInfoLabel.text = info.Desc;
    }

    public void OnClickEvent(GameObject target)
    {
        if (target == m_confirmButton.gameObject)
        {
            if(OnConfirmEvent != null)
            {
                OnConfirmEvent();
            }
        }

        // Runs for every target, so the close button and any other object wired here also dismiss
        // the dialog, just without confirming.
        fadeOutEffect(0f);
    }

}
