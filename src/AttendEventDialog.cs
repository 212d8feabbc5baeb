/*
 * Fills an event attendance board from the attend tables for one event reward table. It sets the
 * titles and background, then a day label, reward text, icon and check mark for each day. Days
 * already attended show their check mark, and the latest one plays its animation. Any button click
 * fades the dialog out.
 */
using UnityEngine;
using ServerLibrary.Packets;

public class AttendEventDialog : DialogComponent
{
    public UITextureLoaderFromAssetBundle m_backGroundTexture;
    public UILabel m_titleDataLabel;
    public UILabel m_subTitleDataLabel;
    public UILabel m_touchScreenLabel;
    public UILabel m_attendInfoLabel;
    public UITextureLoaderFromAssetBundle[] m_valueSprites;
    public UILabel[] m_dayTitleLabels;
    public UILabel[] m_valueLabels;
    public UISprite[] m_checkMarkSprites;
    public UILabel[] m_checkCompleteLabels;
    protected override void Start()
    {
        base.Start();
        m_attendInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.EventAttendScreenTouchStr);
        for (int i = 0; i < m_checkCompleteLabels.Length; ++i)
        {
            m_checkCompleteLabels[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardComplete);
        }
    }

    public void SetData(AuthorizeConfirmPacket.AttendInfo info)
    {
        EventAttendTitleInfo titleInfo = AttendTable.GetEventInfoTitle(info.EventRewardTableID);
        m_titleDataLabel.text = titleInfo.m_title;
        m_subTitleDataLabel.text = titleInfo.m_subTitle;
        m_backGroundTexture.SetTextureName(titleInfo.m_backGroundURL);
        EventAttendInfo[] infos = AttendTable.GetEventInfos(info.EventRewardTableID);
        // The loop runs over the table's entries, so every per-day UI array must hold at least
        // infos.Length elements.
        for (int i = 0; i < infos.Length; ++i)
        {
            m_dayTitleLabels[i].text = (i + 1) + UIStringDatas.GetStringData(UIStringDatas.StringData.Day);
            // Package items show their name from the package table. Every other product type goes
            // through the unit converter using the name-and-count line-break format.
            if (infos[i].ProductType == ProductType.PackageItem)
            {
                m_valueLabels[i].text = PackageItemTable.Get(infos[i].RewardValue).Name;
            }
            else if (infos[i].ProductType == ProductType.LevelPackageItem)
            {
                m_valueLabels[i].text = UIUnitConverter.ProductTypeToString(infos[i].ProductType, infos[i].RewardValue).MakeString(UIUnitConverter.PackageItemNameDiplayType.NameCountLineChange);
            }
            else
            {
                m_valueLabels[i].text = UIUnitConverter.ProductTypeToString(infos[i].ProductType, infos[i].RewardValue).MakeString(UIUnitConverter.PackageItemNameDiplayType.NameCountLineChange);
            }
            m_valueSprites[i].SetTextureName(UIUnitConverter.ProductTypeToIcon(infos[i].ProductType, infos[i].RewardValue));

            // AttendCount is the number of days attended. With 3, indices 0 to 2 get a check mark,
            // and index 2, the latest, also plays its animation if one exists under the sprite.
            if (i < info.AttendCount)
            {
                m_checkMarkSprites[i].gameObject.SetActive(true);
                if (i == info.AttendCount - 1)
                {
                    Animation checkMarkAnimation = m_checkMarkSprites[i].GetComponentInChildren<Animation>();
                    if (checkMarkAnimation != null)
                    {
                        checkMarkAnimation.Play();
                    }
                }
            }
        }
    }

    public void OnButtonClick(GameObject target)
    {
        fadeOutEffect();
    }
}
