/*
 * Tells the player a bless was already received, showing the activated bless's icon and
 * description plus a remaining-time line. SetData caches both the activated info and the formatted
 * time string before it calls SetBlessInfo, which reads those two fields, so the order inside
 * SetData matters.
 */
using UnityEngine;
using Assets.Script.Engine;

public class BlessNoticeDialog : DialogComponent
{
    public UITextureLoaderFromAssetBundle m_iconTexture;

    public UILabel m_titleLabel;
    public UILabel m_notice1Label;
    public UILabel m_notice2Label;
    public UILabel m_blessInfoLable;
    public UILabel m_remainTimeLabel;

    public UIButton m_closeButton;

    private HallOfFameInfo m_hallOfFameInfo;
    private string m_remainTime;

    public void SetData(int remainTime)
    {
        m_hallOfFameInfo = Engine.Instance.EventInfoManager.GetActivatedHallOfFameInfo();
        // Any value below one minute, including zero and negatives, shows the "within one minute"
        // text; otherwise the number goes in front of the minute suffix, so 5 becomes "5" followed
        // by that suffix.
        m_remainTime = remainTime < 1
                            ? UIStringDatas.GetStringData(UIStringDatas.StringData.TimeSet1minWithin)
                            : remainTime + UIStringDatas.GetStringData(UIStringDatas.StringData.TimeSetMinMode1);

        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessTitle);
        m_notice1Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessAlreadyRecievedNotice);
        m_notice2Label.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessNotice2);

        SetBlessInfo();
    }

    private void SetBlessInfo()
    {
        m_iconTexture.SetTextureName(m_hallOfFameInfo.Select_Icon);
        m_blessInfoLable.text = m_hallOfFameInfo.Desc;
        // Appends the string cached by SetData to the localized remaining-time caption.
        m_remainTimeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingblessRemainTime) + m_remainTime;
    }

    public void OnClickCloseButton()
    {
        fadeOutEffect(0f);
    }
}
