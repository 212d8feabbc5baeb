/*
 * Drives one challenge-mode button. It stores its index and title, then shows one of three states
 * chosen by the owner: unlocked, locked with an opening-condition text, or update-locked.
 * LevelLimitLock and MapClearLimitLock switch the same visuals and differ only in how the lock
 * text is built. OnButtonClick reports the stored index through OnClick whatever the lock state.
 */
using UnityEngine;
using Assets.Script.Engine;
using Script.UIScripts;
using ServerLibrary.Packets;

public class ChallengeModeRenderer : MonoBehaviour 
{
    public UITextureLoaderFromAssetBundle m_iconImage;
    public UISprite m_rewardIcon;

    public UILabel m_titleLabel;
    public UISprite m_lockIcon;

    public GameObject m_lockContainer;
    public UILabel m_lockTitleLabel;

    public UILabel m_requireLevelLabel;
    public GameObject m_eventContainer;
    /// <summary>
    /// Found by name in SetData rather than assigned in the inspector; stays null if that child is
    /// missing.
    /// </summary>
    private Transform m_betaMark;

    public GameObject m_UpdateLockContainer;
    public GameObject m_NewBadge;

    public System.Action<int> OnClick;

    int m_selectedIndex;
    ChallengeUIInfo UIType;

    /// <summary>
    /// Sets the badge, then the rest of the data; the three-argument overload leaves the badge as
    /// it is.
    /// </summary>
    public void SetData(int index, string rewardIconURL, string title, bool isOnNewMark)
    {
        m_NewBadge.SetActive(isOnNewMark);
        SetData(index, rewardIconURL, title);
    }

    public void SetData(int index, string rewardIconURL, string title)
    {
        m_selectedIndex = index;
        // Both labels get the title so the locked and unlocked views show the same name.
        m_titleLabel.text = m_lockTitleLabel.text = title;
        m_betaMark = transform.FindChild("BetaLabel");
        // The beta mark is hidden on the iOS review server and shown on every other server.
        bool isReview = Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview;
        if(m_betaMark != null)
            m_betaMark.gameObject.SetActive(!isReview);
    }

    public void LevelLimitLock(int value)
    {
        // Unlocked once the player's level reaches value.
        bool unlocked = value <= Engine.Instance.PlayerInfo.Level.RawValue;

        m_titleLabel.gameObject.SetActive(unlocked);
        m_iconImage.GetTexture().alpha = unlocked ? 1 : 0;
        m_lockContainer.SetActive(!unlocked);

        if (unlocked)
        {
            m_eventContainer.transform.position = m_requireLevelLabel.gameObject.transform.position;
        }
        else
        {
            string will = string.Empty;
            int factinalLevel = 0;
            // Values above 70 are shown as a guardian class level counted from 70: 75 reads as the
            // guardian class string followed by "Lv.5".
            if (value > 70)
            {
                factinalLevel = value - 70;
                will = UIStringDatas.GetStringData(UIStringDatas.StringData.GurdianClass) + "Lv." + factinalLevel + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.OpenText);
            }
            else
            {
                will = "Lv." + value + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.OpenText);
            }

            m_requireLevelLabel.text = will;
        }
    }

    public void MapClearLimitLock(MapTable.MapInfo mapInfo)
    {
        // A null mapInfo means unlocked. Otherwise the text names the map that must be cleared,
        // looked up from mapInfo.PreviousMap.
        bool unlocked = mapInfo == null;
        MapTable.MapInfo will = null;
        if(mapInfo != null)
            will = MapTable.Get(new MapID(mapInfo.PreviousMap));

        m_titleLabel.gameObject.SetActive(unlocked);        
        m_iconImage.GetTexture().alpha = unlocked ? 1 : 0;        
        m_lockContainer.SetActive(!unlocked);

        if (unlocked)
        {
            m_eventContainer.transform.position = m_requireLevelLabel.gameObject.transform.position;

        }
        else
        {
            string _strset = string.Empty;

            if (!unlocked)
            {
                if (will != null)
                {
                    // Joins the dungeon name, level string and display name, then inserts them
                    // into the MapOpenCondition format. If the lookup finds no map, the label is
                    // left empty.
                    _strset += UIUnitConverter.GetDungeonNameString(will.CombatType, will.MapType) + " " + UIUnitConverter.GetMapLevelString(will.Key.MapLevel) + will.DisplayName;
                    _strset = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.MapOpenCondition), _strset);
                }
            }


            m_requireLevelLabel.text = _strset;
        }
    }

    /// <summary>
    /// Shows the update-lock container and hides the title, icon, lock container and beta mark. The
    /// beta mark is hidden only if SetData has already found it.
    /// </summary>
    public void DisableLock()
    {
        if (m_betaMark != null)
            m_betaMark.gameObject.SetActive(false);
        if (m_UpdateLockContainer != null)
            m_UpdateLockContainer.SetActive(true);
        m_titleLabel.gameObject.SetActive(false);
        m_iconImage.GetTexture().alpha = 0;
        m_lockContainer.SetActive(false);
    }

    public void OnButtonClick(GameObject target)
    {
        if (OnClick != null)
        {
            OnClick(m_selectedIndex);
        }
    }

    public void SetNewMark(bool isOn)
    {
        m_NewBadge.SetActive(isOn);
    }
}
