/*
 * Fills one row of the growth package list: an icon and a name for each reward in the row's
 * package, the required level, and the state of the receive button. The button's enabled state and
 * the completed overlay come from the sync data of the row's main mission, by comparing that
 * mission's current ID with this row's ID. A click reports the row index stored by SetData through
 * OnReceive.
 */
using ServerLibrary.Packets;
using System;
using UnityEngine;

public class GrowthPackageItemRenderer : MonoBehaviour
{
    public UITextureLoaderFromAssetBundle[] m_itemIconSprites;
    public UILabel[] m_itemNameLabels;

    public GameObject m_activeBackground;

    public UIButton m_receiveButton;
    public GameObject m_receiveButtonEff;

    public UILabel m_receiveButtonLabel;
    public UILabel m_requireLevelLabel;
    public UILabel m_conditionLabel;

    public GameObject m_disableSprite;

    /// <summary>
    /// Receives the index given to SetData; the owning dialog maps it back to its own data array.
    /// </summary>
    public Action<int> OnReceive;

    /// <summary>
    /// Stays -1 until SetData has run.
    /// </summary>
    private int m_selectedIndex = -1;

    public void SetData(int index, MissionGrowthPackageInfo data)
    {
        PackageCommonInfo package = PackageCommonTable.GetInfo(data.Reward);
        m_selectedIndex = index;

        // The loop runs over the icon slots, not over the rewards, so package.Rewards must have at
        // least as many entries as m_itemIconSprites.
        for (int i = 0; i < m_itemIconSprites.Length; ++i)
        {
            var reward = package.Rewards[i];
            m_itemIconSprites[i].SetTextureName(UIUnitConverter.ProductTypeToIcon(reward.RewardType, reward.RewardValue));
            m_itemNameLabels[i].text = UIUnitConverter.ProductTypeToString(reward.RewardType, reward.RewardValue)
                .MakeString(UIUnitConverter.PackageItemNameDiplayType.GradeNameCountLevel);
        }
        
        m_requireLevelLabel.text = Util.MakeReadableLevel(data.Condition);

        MissionGrowthPackageInfo mainMission = MissionTable.GetMissionGrowthPackage(data.MainMissionID);

        MissionSyncData state;
        if (mainMission.GetSyncData(out state))
        {
            // A row can be claimed only when the main mission is in repeat-complete state and its
            // current step is exactly this row. For example, a current ID of 3 enables only the
            // row whose ID is 3.
            m_receiveButton.isEnabled = state.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE && state.CurrentID.RawValue == data.ID;

            m_disableSprite.SetActive(false);

            // A type value of 0 gets the free label; any other type gets the plain get label.
            if ((int)mainMission.GrowthPackageType == 0)
            {
                m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GrowthPackageItemRendererGetFree);
            }
            else
            {
                m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GrowthPackageItemRendererGet);
            }

            if (state.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE|| state.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_IN_PROGRESS)
            {
                // A current ID past this row means this step has already been passed, so the row
                // is shown as complete while the mission is still running.
                if (state.CurrentID.RawValue > data.ID )
                {
                    m_disableSprite.SetActive(true);
                    m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GrowthPackageRewardReceiveComplete);
                }
            }
            // Once the mission's rewards are fully claimed, every row is shown as complete,
            // whatever its ID.
            if(state.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_REWARD_COMPLETE)
            {
                m_disableSprite.SetActive(true);
                m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GrowthPackageRewardReceiveComplete);
            }
        }
        else
        {
            // Without sync data the row cannot be claimed, and m_disableSprite keeps whatever
            // state it had before.
            m_receiveButton.isEnabled = false;
            if ((int)mainMission.GrowthPackageType == 0)
            {
                m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GrowthPackageItemRendererGetFree);
            }
            else
            {
                m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GrowthPackageItemRendererGet);
            }
        }

        // The effect and the highlight follow the final button state; both objects are optional.
        if(m_receiveButtonEff != null)
        {
            m_receiveButtonEff.SetActive(m_receiveButton.isEnabled);
        }

        if(m_activeBackground != null)
        {
            m_activeBackground.SetActive(m_receiveButton.isEnabled);
        }
        
    }

    public void OnButtonClick(GameObject target)
    {
        if (OnReceive != null)
        {
            OnReceive(m_selectedIndex);
        }
    }
}
