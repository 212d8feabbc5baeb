/*
 * Lets a ranked player choose one of two blesses for their rank and attach a message. SetData
 * loads the rank's entries and fills the two choices from the first two. Clicking a choice records
 * its index and opens, or reuses, a text-input dialog whose submit goes to OnRequestActiveBless. A
 * long enough message sends the chosen entry's Select_ID and the text to the caller's callback,
 * and both dialogs close; a shorter one raises a notice and leaves the input open.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class BlessSelectDialog : DialogComponent 
{
    public UITextureLoaderFromAssetBundle m_iconTexture1;
    public UITextureLoaderFromAssetBundle m_iconTexture2;

    public UILabel m_titleLabel;
    public UILabel m_notice1Label;
    public UILabel m_notice2Label;
    public UILabel m_bless1TitleLabel;
    public UILabel m_bless2TitleLabel;

    public UIButton m_closseButton;
    public UIButton m_bless1Button;
    public UIButton m_bless2Button;

    /// <summary>
    /// Loaded from the rank table; SetLabel reads elements 0 and 1, so the rank needs at least two
    /// entries.
    /// </summary>
    private HallOfFameInfo[] m_selectedInfo;
    /// <summary>
    /// Index of the last clicked choice, 0 or 1. It is read only when the message is submitted.
    /// </summary>
    private int m_selectedBuffIndex;
    private Action<int, string> onSelectBuffEvent;

    /// <summary>
    /// Created on the first bless click and reused afterwards, so switching choices does not open a
    /// second input dialog.
    /// </summary>
    private NormalInputDialog m_normalInputDialog;

    protected override void Start()
    {
        base.Start();
    }

    public void SetData(int rank, Action<int, string> onConfirmEvent)
    {
        onSelectBuffEvent = onConfirmEvent;
        m_selectedInfo = HallOfFameTable.GetByRank(rank);
        SetLabel();
    }

    private void SetLabel()
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessTitle);
        m_notice1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessNotice1);
        m_notice2Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessNotice2);

        m_bless1TitleLabel.text = m_selectedInfo[0].Desc;
        m_bless2TitleLabel.text = m_selectedInfo[1].Desc;
        m_iconTexture1.SetTextureName(m_selectedInfo[0].Select_Icon);
        m_iconTexture2.SetTextureName(m_selectedInfo[1].Select_Icon);
    }

    public void OnClickButton(GameObject target)
    {
        if(m_bless1Button.gameObject == target)
        {
            OnClickBless(0);
        }
        else if(m_bless2Button.gameObject == target)
        {
            OnClickBless(1);
        }
        else if(m_closseButton.gameObject == target)
        {
            fadeOutEffect(0f);
        }
    }

    private void OnClickBless(int typeIndex)
    {
        m_selectedBuffIndex = typeIndex;

        string titleString = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessTitle);
        string inputNotice1 = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessInputMessageNotice1);
        string inputNotice2 = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessInputMessageNotice2);
        string confirmButtonLabel = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);

        if(m_normalInputDialog == null)
        {
            m_normalInputDialog = Engine.Instance.UIContainer.CreateNormalInputDialog(titleString, inputNotice1, inputNotice2, string.Empty, 20, confirmButtonLabel);
        }

        // Keeps the input open after a submit so a too-short message can be retried; on success
        // OnRequestActiveBless closes it explicitly.
        m_normalInputDialog.doNotCloseAfterSubmit = true;
        // Set again on every click. The handler looks up m_selectedBuffIndex at submit time, so
        // the choice clicked last is the one sent.
        m_normalInputDialog.OnSubmit = OnRequestActiveBless;

        // Puts the default text back on each click, including when the dialog is reused.
        m_normalInputDialog.input.label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ActiveBlessDefaultText);
    }

    private void OnRequestActiveBless(DialogComponent component, string inputString)
    {
        // Rejects messages of zero or one character: "a" brings up the notice, while "ab" goes
        // through.
        if(inputString.Length < 2)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog
            (
                NoticeDialog.NOTICE_BUTTON_COUNT.ONE_BUTTON,
                UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessInputMessageNotice2)
            );

            return;
        }

        // Turns the clicked index into that entry's id; clicking the second button sends
        // m_selectedInfo[1].Select_ID.
        int selectedBuffID = m_selectedInfo[m_selectedBuffIndex].Select_ID;

        if(onSelectBuffEvent != null)
        {
            onSelectBuffEvent(selectedBuffID, inputString);
        }

        // The input dialog is closed first, then this selection dialog itself.
        if(m_normalInputDialog != null)
        {
            m_normalInputDialog.fadeOutEffect(0f);
        }

        fadeOutEffect(0f);
    }
}
