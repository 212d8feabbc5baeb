/*
 * Announces a ranker's bless reward. The rank and name are formatted into a localized template,
 * the ranker's message is shown unchanged, and the icon and description come from the currently
 * activated hall-of-fame info. The confirm button only closes the dialog.
 */
using UnityEngine;
using Assets.Script.Engine;

public class BlessRewardDialog : DialogComponent
{
    public UITextureLoaderFromAssetBundle m_iconTexture;

    public UILabel m_nameLabel;
    public UILabel m_activeMessageLabel;
    public UILabel m_iconLabel;
    public UILabel m_confirmButtonLabel;

    public UIButton m_confirmButton;

    public void SetData(int rank, string name, string message)
    {
        // string.Format puts rank into placeholder {0} and name into {1}, so rank 3 fills {0} with
        // "3".
        m_nameLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessRewardRankerInfo), rank, name);
        m_activeMessageLabel.text = message;

        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);

        SetIconData();
    }

    private void SetIconData()
    {
        HallOfFameInfo info = Engine.Instance.EventInfoManager.GetActivatedHallOfFameInfo();

        m_iconTexture.SetTextureName(info.Select_Icon);
        m_iconLabel.text = info.Desc;
    }

    public void OnClickConfirmButton()
    {
        fadeOutEffect(0f);
    }
}
