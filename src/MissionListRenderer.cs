/*
 * Fills one row of a mission list. Each setData overload copies a mission record into the row's
 * sprites, labels, progress bar and reward slots, stores the callbacks, and then calls
 * SetQuestComplete to set the receive button from the quest state. The three-argument
 * MissionTimeLimitInfo overload goes through SetGuildDisplayDatas, which spreads a package's
 * rewards over up to three slots. The other overloads go through SetDisplayDatas, which shows one
 * reward plus an optional royal rank experience slot. The stored mission ID comes back through the
 * receive callback on click, and the tooltip callback fires only for guild gold or guild point
 * icons.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System;

public class MissionListRenderer : MonoBehaviour
{
    public UISprite m_mainIconSprite;
    public UITextureLoaderFromAssetBundle m_iconSprite;
    public UISprite m_isCompleteSprite;
    public UILabel m_questTitleLabel;
    public UILabel m_questRewardInfoLabel;
    public UILabel m_limitTimeLabel;
    public UILabel m_receiveButtonLabel;
    public UILabel m_questInsfoLabel;
	public UILabel m_rewardRoyalRankExpLabel;
    public UIButton m_receiveButton;

    public GameObject m_receiveButtonEffect;

    public UIProgressBar m_progressBar;
    public UIButtonIdentifier m_Identifier;
    /// <summary>
    /// Both display methods set this to the mission ID, and it is what the receive callback gets,
    /// so it names the mission rather than the row's position in the list.
    /// </summary>
    public int rendererIndex { get; private set; }

    [HideInInspector]
    public bool MissionRewardComplete = false;

	public GameObject m_rewardItemContainer2;

    /// <summary>
    /// Only the setData overloads assign this, so RewardRecieveButtonClick needs one of them to
    /// have run first.
    /// </summary>
    private Action<int> m_onReceiveEvent;
    /// <summary>
    /// Only the guild overload assigns this; rows built by the other overloads leave it null, and
    /// OnButtonPress then does nothing.
    /// </summary>
    private Action<Transform, string> m_onToolTipEvent;

    /// <summary>
    /// Third reward slot, found by child name in the guild overload; SetGuildDisplayDatas checks it
    /// for null before hiding or filling it.
    /// </summary>
    private GameObject m_iconImageBG2 = null;
	
    public void setData(MissionTimeLimitInfo data, Action<int> receiveAction, Action<Transform, string> toolTipEvent)
    {
        // Must be looked up before SetGuildDisplayDatas runs, since that method hides and fills
        // this slot.
        m_iconImageBG2 = this.transform.FindChild("IconImageBG2").gameObject;

        SetGuildDisplayDatas(
            data.ID,
            data.IconURL,
            data.RewardType,
            data.MissionName,
            data.MissionDesc,
            data.ConditionType,
            data.Condition,
            data.NowCount,
            data.RepeatCount,
            data.RewardValue,
            data.QuestState
            );

        m_onToolTipEvent = toolTipEvent;
        m_onReceiveEvent = receiveAction;
        // Runs after the display method because both display methods write the receive-reward text
        // to the button label, and this call replaces it according to the state.
        SetQuestComplete(data.QuestState);
    }


    public void setData(MissionDiaryInfo data, Action<int> receiveAction)
    {
        SetDisplayDatas(
            data.ID,
            data.IconURL,
            data.RewardType,
            data.MissionName,
            data.MissionDesc,
            data.NowCount,
            data.RepeatCount,
            data.RewardValue,
            data.RewardRoyalRankExp
            );

        m_onReceiveEvent = receiveAction;
        SetQuestComplete(data.QuestState);
    }

    public void setData(MissionQuestBookInfo data, Action<int> receiveAction)
    {
        SetDisplayDatas(data.ID, data.Npc, data.RewardType, data.MissionName, data.MissionDesc, data.NowCount, data.RepeatCount, data.RewardValue);
        m_onReceiveEvent = receiveAction;
        SetQuestComplete(data.QuestState);
    }

    public void setData(MissionTimeLimitInfo data, Action<int> receiveAction)
    {
        SetDisplayDatas(
            data.ID,
            data.IconURL,
            data.RewardType,
            data.MissionName,
            data.MissionDesc,
            data.NowCount,
            data.RepeatCount,
            data.RewardValue);

        m_onReceiveEvent = receiveAction;
        SetQuestComplete(data.QuestState);
    }

    /// <summary>
    /// Standard row layout. rewardCount is an amount, or for PackageItem rewards a package item
    /// table key whose StackCount is shown instead. The default of 0 for rewardRoyalRankExp hides
    /// the second slot, and only the diary overload passes a value for it.
    /// </summary>
    void SetDisplayDatas(int id, string mainIcon, RewardType rewardType, string missionName, string missionDesc, int nowCount, int repeatCount, int rewardCount, int rewardRoyalRankExp=0)
    {
        string rewardCountString = string.Empty;
        if (rewardType == RewardType.PackageItem)
        {
            rewardCountString = "x" + PackageItemTable.Get(rewardCount).StackCount;
        }
        else
        {
            // The format adds thousands separators, so 1500 gives "x1,500"; under this custom
            // format a zero amount gives just "x".
            rewardCountString = "x" + rewardCount.ToString("##,###");
        }

        this.m_mainIconSprite.spriteName = mainIcon;
		this.m_iconSprite.SetTextureName(UIUnitConverter.MissionRewardTypeToIcon(rewardType,rewardCount));
		this.m_questTitleLabel.text = missionName;
		this.m_questInsfoLabel.text = missionDesc;
		this.m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ReceiveReward);

        // Progress is shown as text and as a fraction: nowCount 3 and repeatCount 5 give "3 / 5"
        // and a bar value of 0.6.
        this.m_limitTimeLabel.text = nowCount + " / " + repeatCount;
        this.rendererIndex = id;
        this.m_questRewardInfoLabel.text = rewardCountString;
        this.m_progressBar.value = (float)nowCount / (float)repeatCount;

        // Any non-zero value, negatives included, turns the second slot on with a fixed icon; the
        // label below is written even when the slot stays hidden.
        bool isRewardRoyalRankExpActive = rewardRoyalRankExp != 0;
        m_rewardItemContainer2.SetActive(isRewardRoyalRankExpActive);

        if (isRewardRoyalRankExpActive)
        {
            m_rewardItemContainer2.transform.FindChild("IconImage").GetComponent<UITextureLoaderFromAssetBundle>().SetTextureName("AchievementIcon");
        }
        this.m_rewardRoyalRankExpLabel.text = rewardRoyalRankExp.ToString("##,###");
    }
	
	/// <summary>
	/// Guild row layout. rewardValue is a key into PackageCommonTable, and the package's reward
	/// list is spread over up to three slots. The rewardRoyalRankExp parameter is not read here.
	/// </summary>
	void SetGuildDisplayDatas(int id, string mainIcon, RewardType rewardType, string missionName, string missionDesc, string conditionType, string condition, int nowCount, int repeatCount, int rewardValue, int questState, int rewardRoyalRankExp = 0)
    {
        #region 길드 미션 관련 아이콘

        // When questState is 2 or higher, clear missions for the three guild conditions get a
        // fixed icon per condition; every other case keeps the mission's own icon.
        if (conditionType == "Mission_Clear")
        {
            if (condition == "GuildDiary" && questState >= 2)
            {
                m_mainIconSprite.spriteName = "GuildMissionIconAll01";
            }
            else if (condition == "GuildCoop" && questState >= 2)
            {
                m_mainIconSprite.spriteName = "GuildMissionIconAll02";
            }
            else if (condition == "GuildWeekly" && questState >= 2)
            {
                m_mainIconSprite.spriteName = "GuildMissionIconAll03";
            }
            else
            {
                m_mainIconSprite.spriteName = mainIcon;
            }
        }
        else
        {
            m_mainIconSprite.spriteName = mainIcon;
        }
        #endregion

        m_questTitleLabel.text = missionName;
        m_questInsfoLabel.text = missionDesc;
        m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ReceiveReward);
        m_limitTimeLabel.text = nowCount + " / " + repeatCount;
        m_progressBar.value = (float)nowCount / (float)repeatCount;
        rendererIndex = id;

        #region 길드 보상 슬롯 관련된 데이터 표시

        // 패키지 커먼에서 패키지 아이템 인포를 구해옴
        PackageCommonInfo packageInfo = PackageCommonTable.GetInfo(rewardValue);

        // 첫번째 슬롯인지 판단
        bool isFristSlot = true;

        // 두번째 슬롯
        bool isSecondSlot = true;

        // 세번쨰 슬롯
        bool isThirdSlot = true;


        //우선은 2번째 슬롯 비활성화 시키고
        m_rewardItemContainer2.SetActive(false);
        // Both extra slots start hidden and are shown only when a reward lands in them, so a
        // package with one visible reward leaves only the first slot on.
        if (m_iconImageBG2 != null)
        {
            m_iconImageBG2.SetActive(false);
        }
        

        // 패키지 커먼에 기술된 카운트 만큼 반복함 
        for (int i = 0; i < packageInfo.Rewards.Length; i++)
        {
			// 길드 컨트리뷰단 길드 경험치는 길드 창에서 표시안하고 숨기도록 처리함
			if (packageInfo.Rewards[i].RewardType == ProductType.GuildContribution || packageInfo.Rewards[i].RewardType == ProductType.GuildExp) {
				// Skipped rewards use up no slot: with rewards [GuildExp, Gold, Gem], the gold
				// goes to the first slot and the gem to the second.
				continue;
			}
			
			// 아이템 인덱스 타입의 경우 값이 달라지기 때문에 값을 따로 처리함
			// 길드골드 or 길드 포인트는 표시할 수 없기 때문에 그에 맞는 텍스쳐로 나타나게 함
			string iconURL = GetGuildRewardIconURL(packageInfo.Rewards[i].RewardType, packageInfo.IconURL);
			string rewardValueString = packageInfo.Rewards[i].RewardValue.ToString("##,###");
			
			// 패키지 타입에서는 아이콘이 다르게 표시되기 때문에 패키지 인포로부터 텍스처를 구해옴
			if (packageInfo.Rewards[i].RewardType == ProductType.PackageItem) {
				// For package items, RewardValue is a package item key, so the icon and the shown
				// amount come from that table row instead of the package icon and the raw value.
				var packageItemInfo = PackageItemTable.Get(packageInfo.Rewards[i].RewardValue);
				iconURL = packageItemInfo.IconURL;
				rewardValueString = packageItemInfo.StackCount.ToString("##,###");
			}
			// 재화의 경우도 아이콘 숫자가 달라질 수 있기 때문에 그 부분도 체크함
			else if (packageInfo.Rewards[i].RewardType == ProductType.Gem || packageInfo.Rewards[i].RewardType == ProductType.Gold || packageInfo.Rewards[i].RewardType == ProductType.Ticket) {
				// Only currency rewards get the "X" prefix; other types show the bare formatted
				// number.
				rewardValueString = "X" + rewardValueString;
			}
						

            // 첫번째 슬롯이라면 첫번째 슬롯에 출력
			if (isFristSlot) {
				m_iconSprite.SetTextureName(iconURL);
				m_questRewardInfoLabel.text = rewardValueString;
				Util.DevLog("첫번째 이름 : " + iconURL);

				isFristSlot = false;
				// Each continue moves on to the next reward, so each reward fills exactly one
				// slot.
				continue;
			}

            // 두번째 슬롯이라면
			if (isSecondSlot) {
                // 두번째 슬롯을 사용할 수 있도록 함
				m_rewardItemContainer2.SetActive(true);
				m_rewardItemContainer2.transform.FindChild("IconImage").GetComponent<UITextureLoaderFromAssetBundle>().SetTextureName(iconURL);
				Util.DevLog("두번째 이름 : " + iconURL);

				// The second slot's amount goes into the royal rank experience label.
				m_rewardRoyalRankExpLabel.text = rewardValueString;
				isSecondSlot = false;
				continue;
			}

            // 세번째 슬롯이라면
			if (isThirdSlot && m_iconImageBG2 != null) {
                // 세번쨰 슬롯 사용할 수 있도록 함
				m_iconImageBG2.SetActive(true);
				m_iconImageBG2.transform.FindChild("IconImage").GetComponent<UITextureLoaderFromAssetBundle>().SetTextureName(iconURL);
				m_iconImageBG2.transform.FindChild("IconImageLabel").GetComponent<UILabel>().text = rewardValueString;
				Util.DevLog("세번째 이름 : " + iconURL);
				// Once this flag clears, no branch matches, so a fourth or later visible reward is
				// looped over but never shown.
				isThirdSlot = false;
			}
        }

        #endregion    
        
	}

    // 아이템 인덱스로 길드골드 and 길드 포인트를 구분할 수 없기 때문에 따로 처리함
    public string GetGuildRewardIconURL(ProductType useType, string icon) {
		
		string result = string.Empty;
		
		// Guild gold and guild point get fixed texture names. Any other type falls back to the
		// package icon passed in, which the PackageItem branch may then replace.
		if (useType == ProductType.GuildGold) {
			result = "Guild_Gold";
		}
		else if (useType == ProductType.GuildPoint) {
			result = "Guild_Point";
		}
		else {
			result = icon;
		}
		return result;
	}

    /// <summary>
    /// A value outside -1 to 3 changes no label or sprite, but the button effect is still synced to
    /// the button's current enabled state.
    /// </summary>
    public void SetQuestComplete(int value)
    {
        // -1 : 비활성 상태
        // 0 : 퀘스트를 진행하고 있음
        // 1 : 미션을 완료한 상태 상태
        // 2 : 보상을 받은 상태
        // 3 : 종료된 미션
        if (value == -1)
        {
            m_receiveButtonLabel.text = "-";
            m_isCompleteSprite.gameObject.SetActive(false);
            m_receiveButton.isEnabled = false;
        }
        else if (value == 0)
        {
            m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Doing);
            m_isCompleteSprite.gameObject.SetActive(false);
            m_receiveButton.isEnabled = false;
        }
        else if (value == 1)
        {
            // 단순히 여기에서만 활성화 하기 때문에 직접 조정했다.
            m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ReceiveReward);
            m_isCompleteSprite.gameObject.SetActive(false);
            m_receiveButton.isEnabled = true;
        }
        else if (value == 2)
        {
            m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardComplete);
            // State 2 is the only one that shows the complete sprite.
            m_isCompleteSprite.gameObject.SetActive(true);
            m_receiveButton.isEnabled = false;
        }
        else if (value == 3)
        {
            m_receiveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MissionClosed);
            m_receiveButton.isEnabled = false;

            m_isCompleteSprite.gameObject.SetActive(false);
        }

        // The effect follows the enabled flag, so among the listed states it shows only in state
        // 1, when the reward can be claimed.
        m_receiveButtonEffect.SetActive(m_receiveButton.isEnabled);
    }

    public void Dispose()
    {
        // Destroys the whole row GameObject; Unity carries this out at the end of the frame, not
        // at once.
        Destroy(this.gameObject);
    }

    public void RewardRecieveButtonClick()
    {
        // Passes the mission ID, not a list position.
        this.m_onReceiveEvent(rendererIndex);
    }

    public void OnButtonPress(GameObject target)
    {
        // Rows set up without a tooltip callback ignore presses.
        if (m_onToolTipEvent == null)
            return;

		// The target needs an IconImage child with a texture loader. Its asset name is the texture
		// that SetGuildDisplayDatas chose, so only slots showing Guild_Gold or Guild_Point raise
		// the tooltip.
		string name = target.transform.FindChild("IconImage").GetComponent<UITextureLoaderFromAssetBundle>().assetName;
		
		if (name == "Guild_Gold"
		    || name == "Guild_Point") {
			m_onToolTipEvent(target.transform, name);
		}
    }
}
