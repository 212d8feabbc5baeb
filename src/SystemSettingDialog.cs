/*
 * Drives the in-game settings dialog: it reads the stored Options into radio-style toggle pairs
 * and three-way quality toggles, and writes every click back to Options, saving and applying it at
 * once. Day and night push choices are folded into one AlarmInfo state, sent to the game server,
 * and committed locally only when the server confirms. Otherwise the UI is rebuilt from the stored
 * value. The dialog also links extra login accounts: a platform button starts SocialPlatform
 * authentication, then a coroutine sends the new access token to the server and refreshes which
 * buttons stay enabled. Logout, cache clearing and account deletion all end by reloading the
 * booting scene.
 */
using ServerLibrary.Packets;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Service;
using Assets.Script.SocialPlatform;
using UnityEngine;
using System.Collections;
using Engine = Assets.Script.Engine;

/// <summary>
/// Settings dialog built on DialogComponent. Start fills labels and toggles from Options, and the
/// Unity OnApplicationPause callback re-syncs iOS push permission whenever the app resumes.
/// </summary>
public class SystemSettingDialog : DialogComponent
{
    #region 변수 선언

    [SerializeField]
    UILabel m_mainTitleLabel = null;

    [SerializeField]
    UILabel m_bgmTitleLabel = null;

    [SerializeField]
    UILabel m_fxTitleLabel = null;

    [SerializeField]
    UILabel m_pushNoticeTitleLabel = null;

    [SerializeField]
    UILabel m_noticeVibratorTitleLabel = null;

    [SerializeField]
    UILabel m_graphicQualityTitleLabel = null;

    [SerializeField]
    UILabel m_frameTitleLabel = null;

    [SerializeField]
    UILabel m_kakaoPhotoTitleLabel = null;

    [SerializeField]
    UILabel m_battleVibratorTitleLabel = null;

    [SerializeField]
    UILabel m_customerCenterButtonLabel = null;

    [SerializeField]
    UILabel m_logOutButtonLabel = null;

    [SerializeField]
    UILabel m_PurchasedGemButtonLabel;

    [SerializeField]
    UILabel m_kakaoMemberNumberTitleLabel = null;

    [SerializeField]
    UILabel m_gameVersionTitleLabel = null;

    [SerializeField]
    UILabel m_gameVersionDataLabel = null;

    [SerializeField]
    UILabel m_userIDTitleLabel = null;

    [SerializeField]
    UILabel m_userIDDataLabel = null;

    [SerializeField]
    UILabel m_memberNumberCopyLabel = null;

    [SerializeField]
    UIButton m_memberNumberCopyButton = null;

    [SerializeField]
    UIButton m_customerCenterButton = null;

    [SerializeField]
    UIButton m_logOutButton = null;

    [SerializeField]
    UIButton m_purchasedGemButton;

    [SerializeField]
    UIButton m_creditButton = null;

    [SerializeField]
    UIButton m_couponInputButton = null;

    [SerializeField]
    UIButton m_termsButton = null;

    [SerializeField]
    UIButton m_cleanCacheButton = null;

    #region 푸시 설정 관련 UI
    [SerializeField]
    [Header("Push Option")]
    UILabel m_restPushTitleLabel = null;

    [SerializeField]
    UILabel m_ticketPushTitleLabel = null;

    [SerializeField]
    UILabel m_radePushTitleLabel = null;

    [SerializeField]
    UILabel m_leaguePushTitleLabel = null;

    [SerializeField]
    UILabel m_freeForAllPushTitleLabel = null;

    [SerializeField]
    UILabel m_abyssPushTitleLabel = null;

    [SerializeField]
    UILabel m_guildTicketPushTitleLabel = null;

    [SerializeField]
    UILabel m_treasureChestPushTitleLabel = null;

    [SerializeField]
    UILabel m_dispatchPushTitleLabel = null;
    #endregion

    /// <summary>
    /// Parallel to m_onToggles/m_offToggles. Start indexes all five on/off arrays with the same i,
    /// so they must have the same length.
    /// </summary>
    [SerializeField]
    UILabel[] m_onLabels = null;

    [SerializeField]
    UILabel[] m_offLabels = null;

    [SerializeField]
    UILabel[] m_highLabels = null;

    [SerializeField]
    UILabel[] m_middleLabels = null;

    [SerializeField]
    UILabel[] m_lowLabels = null;

    /// <summary>
    /// Index meaning, as used by OnRadioButtonClick: 0 BGM, 1 SFX, 2 day push, 3 night push, 4
    /// Options.EnableBloom, 5 vibration, and 6 to 13 local push types.
    /// </summary>
    [SerializeField]
    ToggleButtonRenderer[] m_onToggles = null;

    [SerializeField]
    ToggleButtonRenderer[] m_offToggles = null;

    /// <summary>
    /// Index 0 is graphic quality, 1 is resolution, 2 is frame rate. Within a row, high, middle and
    /// low map to option values 0, 1 and 2.
    /// </summary>
    [SerializeField]
    ToggleButtonRenderer[] m_highToggles = null;

    [SerializeField]
    ToggleButtonRenderer[] m_middleToggles = null;

    [SerializeField]
    ToggleButtonRenderer[] m_lowToggles = null;

    [SerializeField]
    TabContainer tabContainer;

    /// <summary>
    /// One panel per tab. OnChangeTab activates only the panel whose index matches the selected
    /// tab.
    /// </summary>
    [SerializeField]
    GameObject[] m_tabObjects = null;

    /// <summary>
    /// Order matters: 0 links PlatformID.FACEBOOK, 1 PlatformID.GOOGLE, 2 PlatformID.TWITTER, both
    /// when reading clicks and when disabling linked accounts.
    /// </summary>
    [SerializeField]
    UIButton[] m_androidButtons = null;

    /// <summary>
    /// Order matters: 0 PlatformID.FACEBOOK, 1 PlatformID.GAMECENTER_IOS, 2 PlatformID.TWITTER.
    /// </summary>
    [SerializeField]
    UIButton[] m_iosButtons = null;

    [SerializeField]
    GameObject m_aosMode = null;

    [SerializeField]
    GameObject m_iosMode = null;

    [SerializeField]
    CouponInputDialog m_couponInputDialogPrefab = null;

    /// <summary>
    /// Overlay shown briefly by SetBlackScreen while a resolution change is applied.
    /// </summary>
    [SerializeField]
    UISprite m_blackScreen = null;

    /// <summary>
    /// Set in Start from whichever scene object is found. The credit button uses it, and it stays
    /// null outside that scene.
    /// </summary>
    VillageLogicScript m_villageLogic = null;

    CampFireLogicScript m_campFireLogic = null;

    CouponInputDialog m_couponInputDialog = null;

    /// <summary>
    /// The single web view this dialog owns. CloseWebView closes it and clears the reference.
    /// </summary>
    Webview m_webView = null;

    /// <summary>
    /// One-shot refresh run after an account-link attempt finishes, whether it succeeds or fails.
    /// OnAddLoginAccountRecieve clears it after use.
    /// </summary>
    System.Action AddLoginAccountCallback;

    /// <summary>
    /// Values captured in Start so that closing the dialog can tell whether graphic quality changed
    /// during this session.
    /// </summary>
    GraphicQualityOption m_snapGraphicQuality;
    ResolutionOption m_snapResolution;

    #endregion

    #region 안드로이드 플러그인 인증 관련

    /// <summary>
    /// Localized strings read by field initializers, so they are fetched once when the component
    /// instance is constructed.
    /// </summary>
    string m_androidGooglePlus = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingGooglePlus);
    string m_androidFaceBook = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingFaceBook);
    string m_isConnected = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingConnected);
    string m_isNotConnected = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingConnect);


    #endregion

    #region 알람 변경 관련 코드

    /// <summary>
    /// Applies only on an iOS device. The analytics singleton can rewrite Options.PushAlarm from
    /// the OS permission, so the value is captured before that call and compared after it. Any
    /// change is pushed to the server.
    /// </summary>
    private void UpdateIosPushNotificationState(bool isSuccessDialog)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer) return;

        byte prevPushAlarm;
        prevPushAlarm = Options.PushAlarm;
        SingletonMonoBehaviour<AnalyticsSingleton>.Instance.UpdateIsPushNotification();
        // Read after UpdateIsPushNotification, so the request carries the values the permission
        // check just wrote.
        ServerLibrary.Packets.AlarmInfo smsAlarm = (ServerLibrary.Packets.AlarmInfo)Options.SmsAlarm;
        ServerLibrary.Packets.AlarmInfo pushAlarm = (ServerLibrary.Packets.AlarmInfo)Options.PushAlarm;

        // When the OS permission did not change the stored alarm, no packet is sent and the
        // toggles are left alone.
        if (prevPushAlarm != Options.PushAlarm)
        {
            ServerLibrary.Packets.AlarmSettingRequestPacket request = new ServerLibrary.Packets.AlarmSettingRequestPacket();

            // 변경된 정보를 만든다
            request.PushAlarmInfo = pushAlarm;
            request.SmsAlarmInfo = smsAlarm;
            // Toggles reflect the new state before the server answers. The failure handler below
            // does nothing, so they stay that way even if the request fails.
            PushTogglesStateSetting(pushAlarm);

            PacketBoomerangForGameServer<ServerLibrary.Packets.AlarmSettingRequestPacket, ServerLibrary.Packets.AlarmSettingConfirmPacket> boomerang =
            new PacketBoomerangForGameServer<ServerLibrary.Packets.AlarmSettingRequestPacket, ServerLibrary.Packets.AlarmSettingConfirmPacket>(request);

            Engine.Engine.Instance.UIContainer.StartCoroutine(boomerang.Go(Engine.Engine.Instance.UIContainer,
                (ServerLibrary.Packets.AlarmSettingConfirmPacket p) =>
                {
                    string receiveType = Application.platform == RuntimePlatform.IPhonePlayer ?
                        UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingPushReceive) :
                        UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingPushAndSMS);

                    string agreeString = (pushAlarm == ServerLibrary.Packets.AlarmInfo.Always_Reception || pushAlarm == ServerLibrary.Packets.AlarmInfo.DayTime_Reception) ?
                        UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingAgree) :
                        UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingDenine);

                    // Builds year.month.day from the local clock with no zero padding, formatted
                    // into the confirmation text.
                    string dateString = string.Format("{0}.{1}.{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);

                    string message = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingReceiveComplete),
                        receiveType, agreeString, dateString);

                    // Start passes false, so the first sync stays silent. A resume from background
                    // passes true and shows the confirmation notice.
                    if (isSuccessDialog)
                        Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                            message, null, -1, string.Empty, true, false, false);

                    // Local notifications are rescheduled only after the server confirms the new
                    // alarm setting.
                    LocalPushManager.Instance.UpdateLocalPush();
                }, false,
                (PacketBoomerangResult r) =>
                {
                }, false));
        }
    }

    /// <summary>
    /// Unity calls this on pause and resume. Only a resume on iOS matters, because the user may
    /// have changed notification permission in system settings meanwhile.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (pauseStatus)
                return;

            UpdateIosPushNotificationState(true);
            // Greys out the day and night push toggles when the OS denies notifications.
            PushTogglesSetting(SingletonMonoBehaviour<AnalyticsSingleton>.Instance.IsEnableIosPushNotification());
        }
    }

    /// <summary>
    /// Enables or disables both halves of the day (2) and night (3) push toggles. It has an effect
    /// only on a real iOS device, never in the editor.
    /// </summary>
    private void PushTogglesSetting(bool state)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && !Application.isEditor)
        {
            m_onToggles[2].IsEnabled(state);
            m_onToggles[3].IsEnabled(state);
            m_offToggles[2].IsEnabled(state);
            m_offToggles[3].IsEnabled(state);
        }
    }

    /// <summary>
    /// Maps one AlarmInfo to the two toggles. Example: DayTime_Reception gives day on and night
    /// off, Always_Reception gives both on, and Night_Reception gives both off, because night only
    /// counts together with Always.
    /// </summary>
    private void PushTogglesStateSetting(AlarmInfo nowState)
    {
        bool dayAlarm = nowState == AlarmInfo.DayTime_Reception || nowState == AlarmInfo.Always_Reception;
        bool nightAlarm = nowState == AlarmInfo.Always_Reception;

        m_onToggles[2].SetData(dayAlarm);
        m_offToggles[2].SetData(!dayAlarm);

        m_onToggles[3].SetData(nightAlarm);
        m_offToggles[3].SetData(!nightAlarm);

        // The night toggle is clickable only while day push is on. Local push rows follow the same
        // day flag.
        m_onToggles[3].IsEnabled(dayAlarm);
        m_offToggles[3].IsEnabled(dayAlarm);

        UpdateLocalPushAlarmUI(dayAlarm);
    }

    /// <summary>
    /// Setup order: the iOS permission sync and toggle enabling run before base.Start. Tabs, labels
    /// and click handlers are wired next, and current Options are pushed into the toggles last.
    /// </summary>
    protected override void Start()
    {
        UpdateIosPushNotificationState(false);

        PushTogglesSetting(SingletonMonoBehaviour<AnalyticsSingleton>.Instance.IsEnableIosPushNotification());

        base.Start();

        tabContainer.SetTabbuttonText(new string[]
        {
            UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingGame),
            UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingNotice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingInformation)
        }, false, true);

        // The handler is subscribed before the index is set, presumably so that setting index 0
        // shows the first tab panel.
        tabContainer.OnTabSelected += OnChangeTab;
        tabContainer.selectedTabbuttonIndex = 0;

        // The dialog can be opened from two scenes. Whichever logic object exists decides where
        // the credit scene is loaded from.
        GameObject villageObject = GameObject.Find("VillageGameObject");

        bool hasLogic = false;

        // 마을에서 클릭 되었을 경우
        if (villageObject != null)
        {
            m_villageLogic = villageObject.GetComponent<VillageLogicScript>();
            hasLogic = m_villageLogic != null;
        }
        else
        {
            // 대장간에서 클릭 되었을 경우
            GameObject gameLogicObject = GameObject.Find("GameLogic");

            if (gameLogicObject != null)
            {
                m_campFireLogic = gameLogicObject.GetComponent<CampFireLogicScript>();

                hasLogic = m_campFireLogic != null;
            }
        }

        // Credits stay disabled when neither scene logic component was found, because
        // OnButtonClick would have nothing to call.
        m_creditButton.isEnabled = hasLogic;

        m_mainTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameSetting);
        m_bgmTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BGM);
        m_fxTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.FXSound);
        string pushTitle = string.Empty;

        // Chooses the iOS or Android account panel and fills its link buttons from
        // Engine.LoginedAccount. The coupon button ends up hidden on both platforms.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            pushTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingPushReceive);
            m_iosMode.SetActive(true);
            m_aosMode.SetActive(false);
            SetIosConnectedData();
            m_couponInputButton.gameObject.SetActive(false);
        }
        else
        {
            pushTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.PushNotice);
            m_aosMode.SetActive(true);
            m_iosMode.SetActive(false);
            SetAndroidConnectedData();
            m_couponInputButton.gameObject.SetActive(false);
        }

        m_pushNoticeTitleLabel.text = pushTitle;
        m_noticeVibratorTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingNightPushNotice);
        m_graphicQualityTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GraphicQuality);
        m_frameTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Frame);
        m_kakaoPhotoTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KaKaoPhoto);
        m_battleVibratorTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BattleVibrator);
        m_customerCenterButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CustomerCenter);
        m_logOutButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Logout);
        m_PurchasedGemButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PurchasedGemTitle);
        m_gameVersionTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameVersion);
        m_gameVersionDataLabel.text = ExecuteVersion.GetVersionString();
        m_userIDTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UserID);
        m_userIDDataLabel.text = Engine.Engine.Instance.UserID.m_id.ToString();

        // A formula value of 0 hides this push row entirely. Any other value shows it with the
        // dispatch-finished text.
        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_DispatchButton).Value == 0)
            m_restPushTitleLabel.gameObject.SetActive(false);
        else
            m_restPushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchFinishedPush);

        m_ticketPushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PushforConquestTicketCheck);
        m_radePushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PushforRaidTicketCheck);
        m_leaguePushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PushforReagueTicketCheck);
        m_freeForAllPushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PushforFreeforallTicketCheck);
        m_abyssPushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PushforDefenceTicketCheck);

        m_guildTicketPushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleTicketPushTxt);
        m_treasureChestPushTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxPushTxt);

        // Iterates over m_onLabels.Length, so m_offLabels and both toggle arrays must be at least
        // that long. Row 4 shows apply/no-apply wording instead of on/off.
        for (int i = 0; i < m_onLabels.Length; i++)
        {
            m_onLabels[i].text = (i != 4) ?
                UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingOn) :
                UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingApply);

            m_offLabels[i].text = (i != 4) ?
                UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingOff) :
                UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingNoApply);

            // On and off halves share one handler, which works out the row and the state from the
            // clicked object.
            m_onToggles[i].OnClickEvent += OnRadioButtonClick;

            m_offToggles[i].OnClickEvent += OnRadioButtonClick;

            // Only the first three rows have three-way toggles, matching the quality, resolution
            // and frame arrays.
            if (i < 3)
            {
                m_highLabels[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.High);
                m_middleLabels[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.Middle);
                m_lowLabels[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.Low);

                m_highToggles[i].OnClickEvent += OnMultiRadioButtonClick;

                m_middleToggles[i].OnClickEvent += OnMultiRadioButtonClick;

                m_lowToggles[i].OnClickEvent += OnMultiRadioButtonClick;
            }
        }

        // Same day/night reading as PushTogglesStateSetting: day is on for DayTime or Always,
        // night only for Always.
        bool dayPush = (Options.PushAlarm == (byte)AlarmInfo.DayTime_Reception ||
                                    Options.PushAlarm == (byte)AlarmInfo.Always_Reception);

        bool nightPush = (Options.PushAlarm == (byte)AlarmInfo.Always_Reception);

        PushTogglesStateSetting((AlarmInfo)Options.PushAlarm);
        UpdateLocalPushAlarmUI(dayPush);

        // Snapshot for NotifySomeOptionsApplyToRestart, taken before the user can change anything.
        m_snapGraphicQuality = Options.GraphicQuality;
        m_snapResolution = Options.Resolution;

        // The overlay starts hidden. SetBlackScreen shows it only around resolution changes.
        m_blackScreen.enabled = false;

        // Volumes count as on when above zero. The enum options are cast to int to select the high
        // (0), middle (1) or low (2) toggle.
        this.SetData(Options.BgmVolume > 0f, Options.SfxVolume > 0f, dayPush, nightPush,
            (int)Options.GraphicQuality, (int)Options.Resolution, (int)Options.FrameRate, Options.EnableBloom, Options.EnableVibrate);
    }

    #region 연동 계정 보여주기

    /// <summary>
    /// Marks each linked platform and disables its button so an already linked account cannot be
    /// linked again. Also used as the refresh callback after a link attempt.
    /// </summary>
    private void SetAndroidConnectedData()
    {
        bool facebook = false;
        bool google = false;
        bool twitter = false;

        PlatformID[] accountList = Engine.Engine.LoginedAccount;

        // A null account list leaves all three flags false, so every button stays enabled.
        if (accountList != null)
        {
            for (int i = 0; i < accountList.Length; i++)
            {
                // Compares the raw byte of each PlatformID: 7 sets google, 4 sets facebook, 8 sets
                // twitter. Other values are ignored.
                switch ((byte)accountList[i])
                {
                    case 07:
                        google = true;
                        break;

                    case 04:
                        facebook = true;
                        break;

                    case 08:
                        twitter = true;
                        break;
                }
            }
        }

        m_androidButtons[0].isEnabled = !facebook;
        m_androidButtons[1].isEnabled = !google;
        m_androidButtons[2].isEnabled = !twitter;
    }

    /// <summary>
    /// iOS counterpart of SetAndroidConnectedData. Byte 4 sets facebook, 6 sets gameCenter and 8
    /// sets twitter. The list is read without a null check.
    /// </summary>
    private void SetIosConnectedData()
    {
        bool facebook = false;
        bool gameCenter = false;
        bool twitter = false;

        PlatformID[] accountList = Engine.Engine.LoginedAccount;

        for (int i = 0; i < accountList.Length; i++)
        {
            switch ((byte)accountList[i])
            {
                case 04:
                    facebook = true;
                    break;

                case 06:
                    gameCenter = true;
                    break;

                case 08:
                    twitter = true;
                    break;
            }
        }

        m_iosButtons[0].isEnabled = !facebook;
        m_iosButtons[1].isEnabled = !gameCenter;
        m_iosButtons[2].isEnabled = !twitter;
    }
    #endregion
    #endregion


    /// <summary>
    /// Shows exactly one tab panel. An index outside the array hides them all.
    /// </summary>
    private void OnChangeTab(int index)
    {
        for (int i = 0; i < m_tabObjects.Length; i++)
            m_tabObjects[i].SetActive(i == index);
    }

    /// <summary>
    /// Pushes a full settings snapshot into the toggles without touching Options. The argument
    /// order follows the on/off row order and then the three quality rows.
    /// </summary>
    public void SetData(bool music, bool sfx, bool pushNotice, bool nightPush, int graphicQuality, int resolution, int frame,
        bool kakaoPhoto, bool battleVibration)
    {
        ToggleSettingChanger(0, music);
        ToggleSettingChanger(1, sfx);
        ToggleSettingChanger(2, pushNotice);
        ToggleSettingChanger(3, nightPush);
        ToggleSettingChanger(4, kakaoPhoto);
        ToggleSettingChanger(5, battleVibration);
        MultipleToggleSettingChanger(0, graphicQuality);
        MultipleToggleSettingChanger(1, resolution);
        MultipleToggleSettingChanger(2, frame);

    }

    /// <summary>
    /// Makes the on and off halves of a row mutually exclusive. Index -1 means no row matched and
    /// is ignored.
    /// </summary>
    private void ToggleSettingChanger(int index, bool state)
    {
        if (index == -1)
            return;

        if (state == true)
        {
            m_onToggles[index].SetData(true);
            m_offToggles[index].SetData(false);
        }
        else
        {
            m_onToggles[index].SetData(false);
            m_offToggles[index].SetData(true);
        }
    }

    /// <summary>
    /// Selects exactly one of high (0), middle (1) or low (2) in a row. A state of -1, or any value
    /// above 2, leaves the row unchanged.
    /// </summary>
    private void MultipleToggleSettingChanger(int index, int state)
    {
        if (index == -1 || state == -1)
            return;

        if (state == 0)
        {
            m_highToggles[index].SetData(true);
            m_middleToggles[index].SetData(false);
            m_lowToggles[index].SetData(false);
        }
        else if (state == 1)
        {
            m_highToggles[index].SetData(false);
            m_middleToggles[index].SetData(true);
            m_lowToggles[index].SetData(false);
        }
        else if (state == 2)
        {
            m_highToggles[index].SetData(false);
            m_middleToggles[index].SetData(false);
            m_lowToggles[index].SetData(true);
        }
    }

    /// <summary>
    /// Finds the clicked row by scanning both arrays. A click on an on half gives state true, and a
    /// click on an off half gives state false.
    /// </summary>
    private void OnRadioButtonClick(GameObject target)
    {
        int index = -1;
        bool state = false;

        for (int i = 0; i < m_onToggles.Length; i++)
        {
            if (target == m_onToggles[i].gameObject)
            {
                index = i;
                state = true;
            }
        }

        // Runs after the on scan, so if one object appeared in both arrays the off match would
        // win.
        for (int j = 0; j < m_offToggles.Length; j++)
        {
            if (target == m_offToggles[j].gameObject)
            {
                index = j;
                state = false;
            }
        }

        // The toggle is flipped before the option is applied. For the push rows this is
        // optimistic, and ChangeDayAlarm or ChangeNightAlaram revert it if the server refuses.
        ToggleSettingChanger(index, state);

        switch (index)
        {
            case 0:
                if (state == true)
                    Options.BgmVolume = 1f;
                else
                    Options.BgmVolume = 0f;

                break;

            case 1:
                if (state == true)
                    Options.SfxVolume = 1f;
                else
                    Options.SfxVolume = 0f;

                break;

            // Day and night push do not write Options here. They go through the server round trip,
            // which updates Options.PushAlarm only on confirmation.
            case 2:
                ChangeDayAlarm(state);

                break;

            case 3:
                ChangeNightAlaram(state);

                break;

            case 4:
                Options.EnableBloom = state;

                break;

            case 5:
                Options.EnableVibrate = state;

                break;

            // 지역 푸시 알림 셋팅
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
                // Rows 6 to 13 each map to one LocalPushType bit; see ChangeLocalPushAlarm.
                ChangeLocalPushAlarm(index, state);

                break;
        }
        // Saves and applies even when no row matched, so an unknown target still rewrites the
        // current Options.
        Options.SaveData();
        Engine.Engine.Instance.UIContainer.StartCoroutine(Options.ApplyCoroutine());
    }

    /// <summary>
    /// Rows 6 and up are enabled only while day push is on. Their checked state is also recomputed,
    /// so turning day push off shows them as off without changing the stored per-type option.
    /// </summary>
    void UpdateLocalPushAlarmUI(bool dayAlarm)
    {
        for (int i = 6; i < m_onToggles.Length; i++)
        {
            m_onToggles[i].IsEnabled(dayAlarm);
            m_offToggles[i].IsEnabled(dayAlarm);

            // Row index to flag bit: row 6 gives 1 << 0 = 1, row 7 gives 2, and row 13 gives 1 <<
            // 7 = 128.
            LocalPushType type = (LocalPushType)(1 << (i - 6));
            // Types whose bit is 0, Setting or TreasureBoxes are skipped, so those rows keep
            // whatever state they already show.
            if (type != 0 && type != LocalPushType.Setting && type != LocalPushType.TreasureBoxes)
                ToggleSettingChanger((int)(i), dayAlarm && LocalPushManager.Instance.IsEnableLocalPushOption(type));
        }
    }

    /// <summary>
    /// Converts the row back into its LocalPushType bit with the same 1 &lt;&lt; (row - 6) rule and
    /// stores the option in LocalPushManager.
    /// </summary>
    void ChangeLocalPushAlarm(int rendererType, bool result)
    {
        LocalPushType type = (LocalPushType)(1 << (rendererType - 6));

        // When every bit of the row's type lies inside the TreasureBoxes mask, the one toggle
        // controls all three treasure box options together.
        if ((type & LocalPushType.TreasureBoxes) == type)
        {
            LocalPushManager.Instance.SetLocalPushOption(LocalPushType.TreasureBox01, result);
            LocalPushManager.Instance.SetLocalPushOption(LocalPushType.TreasureBox02, result);
            LocalPushManager.Instance.SetLocalPushOption(LocalPushType.TreasureBox03, result);
        }
        else
        {
            LocalPushManager.Instance.SetLocalPushOption(type, result);
        }
    }

    /// <summary>
    /// Works on copies of the stored SMS and push states. When the day switch produces no change,
    /// no packet is sent.
    /// </summary>
    void ChangeDayAlarm(bool dayAlarm)
    {
        AlarmInfo sms = (AlarmInfo)Options.SmsAlarm;
        AlarmInfo push = (AlarmInfo)Options.PushAlarm;

        if (IsChangeDayAlarmInfo(dayAlarm, ref sms, ref push) == false)
            return;

        AlarmSettingRequestPacket request = new AlarmSettingRequestPacket();

        request.PushAlarmInfo = push;

        request.SmsAlarmInfo = sms;

        PacketBoomerangForGameServer<AlarmSettingRequestPacket, AlarmSettingConfirmPacket> renewal = new PacketBoomerangForGameServer<AlarmSettingRequestPacket, AlarmSettingConfirmPacket>(request);
        // Request and UI update are asynchronous. The Options fields are written only inside the
        // success callback, so the stored value always matches what the server accepted.
        Engine.Engine.Instance.UIContainer.StartCoroutine(renewal.Go(Engine.Engine.Instance.UIContainer,
            (AlarmSettingConfirmPacket p) =>
            {
                Options.PushAlarm = (byte)push;
                Options.SmsAlarm = (byte)sms;

                Options.SaveData();

                // The notice only states agreement or denial, judged from the day-related push
                // states.
                var changeString = (push == AlarmInfo.Always_Reception || push == AlarmInfo.DayTime_Reception)
                    ? UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingAgree) : UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingDenine);

                PushTogglesStateSetting(push);

                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    changeString, null, -1, string.Empty, true, false, false);
            },
            false,
            (PacketBoomerangResult r) =>
            {
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingAlarmChangeFailMsg), null, -1, string.Empty, true, false, false);

                // On failure the toggles are rebuilt from the unchanged Options.PushAlarm, undoing
                // the optimistic flip made in OnRadioButtonClick.
                PushTogglesStateSetting((AlarmInfo)Options.PushAlarm);
            }
            , false));
    }

    /// <summary>
    /// Night counterpart of ChangeDayAlarm, with the same confirm-then-commit and revert-on-failure
    /// flow.
    /// </summary>
    void ChangeNightAlaram(bool result)
    {
        AlarmInfo sms = (AlarmInfo)Options.SmsAlarm;
        AlarmInfo push = (AlarmInfo)Options.PushAlarm;

        if (IsChangeNightAlarmInfo(result, ref sms, ref push) == false)
            return;

        AlarmSettingRequestPacket request = new AlarmSettingRequestPacket();

        request.PushAlarmInfo = push;

        request.SmsAlarmInfo = sms;

        PacketBoomerangForGameServer<AlarmSettingRequestPacket, AlarmSettingConfirmPacket> renewal = new PacketBoomerangForGameServer<AlarmSettingRequestPacket, AlarmSettingConfirmPacket>(request);
        Engine.Engine.Instance.UIContainer.StartCoroutine(renewal.Go(Engine.Engine.Instance.UIContainer,
            (AlarmSettingConfirmPacket p) =>
            {
                Options.PushAlarm = (byte)push;
                Options.SmsAlarm = (byte)sms;

                Options.SaveData();

                // Agreement here counts Night_Reception as accepting, where the day version counts
                // DayTime_Reception.
                var changeString = (push == AlarmInfo.Always_Reception || push == AlarmInfo.Night_Reception)
                    ? UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingAgree) : UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingDenine);

                PushTogglesStateSetting(push);

                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    changeString, null, -1, string.Empty, true, false, false);
            },
            false,
            (PacketBoomerangResult r) =>
            {
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingAlarmChangeFailMsg), null, -1, string.Empty, true, false, false);

                PushTogglesStateSetting((AlarmInfo)Options.PushAlarm);
            }
            , false));
    }

    #region Ios 알람 정보 변경 확인 코드

    /// <summary>
    /// Moves both states through the day transition. The ref arguments always receive the new
    /// values, and the result tells whether either of them changed.
    /// </summary>
    bool IsChangeDayAlarmInfo(bool dayAlarm, ref AlarmInfo smsAlarm, ref AlarmInfo pushAlarm)
    {
        AlarmInfo nowSms = GetDayAlarmInfo(dayAlarm, smsAlarm);
        AlarmInfo nowPush = GetDayAlarmInfo(dayAlarm, pushAlarm);

        bool isChange = (nowSms != smsAlarm) || (nowPush != pushAlarm);

        smsAlarm = nowSms;
        pushAlarm = nowPush;

        return isChange;
    }

    /// <summary>
    /// Same contract as IsChangeDayAlarmInfo, using the night transition.
    /// </summary>
    bool IsChangeNightAlarmInfo(bool night, ref AlarmInfo smsAlarm, ref AlarmInfo pushAlarm)
    {
        AlarmInfo nowSms = GetNightAlarmInfo(night, smsAlarm);
        AlarmInfo nowPush = GetNightAlarmInfo(night, pushAlarm);

        bool isChange = (nowSms != smsAlarm) || (nowPush != pushAlarm);

        smsAlarm = nowSms;
        pushAlarm = nowPush;

        return isChange;
    }

    /// <summary>
    /// Day transition table. Turning day on: None or Alway_Deny become DayTime_Reception, and
    /// Night_Reception becomes Always_Reception. Turning day off: DayTime_Reception becomes
    /// Alway_Deny and Always_Reception becomes Night_Reception. States that already match are
    /// returned unchanged.
    /// </summary>
    AlarmInfo GetDayAlarmInfo(bool dayAlarm, AlarmInfo current)
    {
        if (dayAlarm == true)
        {
            switch (current)
            {
                case AlarmInfo.None:
                case AlarmInfo.Alway_Deny:
                    return AlarmInfo.DayTime_Reception;

                case AlarmInfo.Night_Reception:
                    return AlarmInfo.Always_Reception;

                case AlarmInfo.DayTime_Reception:
                    return AlarmInfo.DayTime_Reception;

                case AlarmInfo.Always_Reception:
                    return AlarmInfo.Always_Reception;
            }
        }
        else
        {
            switch (current)
            {
                case AlarmInfo.None:
                    return AlarmInfo.None;

                case AlarmInfo.Alway_Deny:
                    return AlarmInfo.Alway_Deny;

                case AlarmInfo.Night_Reception:
                    return AlarmInfo.Night_Reception;

                case AlarmInfo.DayTime_Reception:
                    return AlarmInfo.Alway_Deny;

                case AlarmInfo.Always_Reception:
                    return AlarmInfo.Night_Reception;
            }
        }

        // Reached only for an AlarmInfo value that no case above lists.
        return AlarmInfo.None;
    }

    /// <summary>
    /// Night transition table, mirroring the day one. Turning night on: None or Alway_Deny become
    /// Night_Reception, and DayTime_Reception becomes Always_Reception. Turning night off:
    /// Night_Reception becomes Alway_Deny and Always_Reception becomes DayTime_Reception.
    /// </summary>
    AlarmInfo GetNightAlarmInfo(bool nightAlarm, AlarmInfo current)
    {
        if (nightAlarm == true)
        {
            switch (current)
            {
                case AlarmInfo.None:
                case AlarmInfo.Alway_Deny:
                    return AlarmInfo.Night_Reception;

                case AlarmInfo.Night_Reception:
                    return AlarmInfo.Night_Reception;

                case AlarmInfo.DayTime_Reception:
                    return AlarmInfo.Always_Reception;

                case AlarmInfo.Always_Reception:
                    return AlarmInfo.Always_Reception;

                default:
                    return AlarmInfo.None;
            }
        }
        else
        {
            switch (current)
            {
                case AlarmInfo.None:
                    return AlarmInfo.None;

                case AlarmInfo.Alway_Deny:
                    return AlarmInfo.Alway_Deny;

                case AlarmInfo.Night_Reception:
                    return AlarmInfo.Alway_Deny;

                case AlarmInfo.DayTime_Reception:
                    return AlarmInfo.DayTime_Reception;

                case AlarmInfo.Always_Reception:
                    return AlarmInfo.DayTime_Reception;

                default:
                    return AlarmInfo.None;
            }
        }
    }

    #endregion


    /// <summary>
    /// Three-way version of OnRadioButtonClick. It finds the row, and the state 0, 1 or 2 from
    /// whether the high, middle or low toggle was clicked, then casts that state straight to the
    /// option enum.
    /// </summary>
    private void OnMultiRadioButtonClick(GameObject target)
    {
        int state = -1;
        int index = -1;
        for (int i = 0; i < m_highToggles.Length; i++)
        {
            if (target == m_highToggles[i].gameObject)
            {
                index = i;
                state = 0;
            }
        }

        for (int j = 0; j < m_middleToggles.Length; j++)
        {
            if (target == m_middleToggles[j].gameObject)
            {
                index = j;
                state = 1;
            }
        }

        // The scans run high, middle, then low, so the last array containing the target decides
        // the state.
        for (int k = 0; k < m_lowToggles.Length; k++)
        {
            if (target == m_lowToggles[k].gameObject)
            {
                index = k;
                state = 2;
            }
        }

        MultipleToggleSettingChanger(index, state);

        switch (index)
        {
            case 0:
                Options.GraphicQuality = (GraphicQualityOption)state;

                break;

            case 1:
                // The overlay starts before the resolution option is written and applied, hiding
                // the screen while it changes.
                StartCoroutine(SetBlackScreen());

                Options.Resolution = (ResolutionOption)state;

                break;

            case 2:
                Options.FrameRate = (FramerateOption)state;

                break;
        }
        Options.SaveData();

        Engine.Engine.Instance.UIContainer.StartCoroutine(Options.ApplyCoroutine());
    }

    /// <summary>
    /// Keeps the overlay up for 0.3 seconds of real time, so a paused or scaled Time.timeScale does
    /// not stretch or freeze it.
    /// </summary>
    private IEnumerator SetBlackScreen()
    {
        m_blackScreen.enabled = true;
        yield return new WaitForSecondsRealtime(0.3f);
        m_blackScreen.enabled = false;
    }

    /// <summary>
    /// Relabels the logout button as account linking, for callers that know the session is a guest
    /// one.
    /// </summary>
    public void IsGuestState()
    {
        m_logOutButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingAccountLink);
    }

    /// <summary>
    /// Asks for confirmation first. Only the confirm callback tears down the session, local install
    /// data and downloaded bundles, and then restarts from the booting scene.
    /// </summary>
    void ClearCache()
    {
        var ui = Engine.Engine.Instance.UIContainer;

        ui.CreateNoticeDialog(0,
            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
            UIStringDatas.GetStringData(UIStringDatas.StringData.ClearCacheMsg),
            () =>
            {
                // The logout packet is sent only while a connection exists, and the socket is
                // closed right after.
                if (Engine.Engine.Instance.NetworkIsAlive)
                {
                    Engine.Engine.Instance.Network.Send(new LogoutPacket(), true);
                    Engine.Engine.Instance.Network.Close();
                }

                //기기 변경할 경우 이전 플레이앱 하나가 더 존재하는 현상 방지
                SocialPlatform.Instance.LogOut();

                // Clearing term agreement and saving happens before the files are deleted, so the
                // next boot asks for agreement again.
                Options.AgreeTerm = false;
                Options.SaveData();

                // Marks the install area uninstalled and drops the cached reference so the booting
                // scene treats the install as missing.
                InstallState.SetUnInstall(InstallState.InstallArea);
                InstallState.m_installArea = null;

                AssetBundleUtil.DeleteFile(InstallState.FilePath);
                AssetBundleUtil.DeleteDirectory(AssetBundlePaths.RootFullPath);

                // Restarting from the booting scene is the last step, after all local state has
                // been reset.
                AssetBundleUtil.LoadBootingScene();
            }, -1, string.Empty, true);
    }

    /// <summary>
    /// Confirmed logout. Guests get different warning text. Unlike ClearCache, downloaded data and
    /// term agreement are kept.
    /// </summary>
    void LogOut()
    {
        var ui = Engine.Engine.Instance.UIContainer;
        string remainGuildMsg = Engine.Engine.GuestLoginMode ? UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingLogoutNoticeGuest) : UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingLogoutNotice);
        ui.CreateNoticeDialog(0,
            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
            remainGuildMsg,
            () =>
            {
                if (Engine.Engine.Instance.NetworkIsAlive)
                {
                    Engine.Engine.Instance.Network.Send(new LogoutPacket(), true);
                    // Uses the engine's game-server disconnect instead of closing the socket
                    // directly as ClearCache does.
                    Engine.Engine.Instance.DisconnectGameServer();
                }

                SocialPlatform.Instance.LogOut();

                AssetBundleUtil.LoadBootingScene();
            }, -1, string.Empty, true);
    }

    /// <summary>
    /// Requests the purchased gem total and shows it, formatted into the PurchasedGemAmount string,
    /// in a notice.
    /// </summary>
    void ShowPurchasedGem()
    {
        PurchasedGemAmountRequestPacket packet = new PurchasedGemAmountRequestPacket();
        PacketBoomerangForGameServer<PurchasedGemAmountRequestPacket, PurchasedGemAmountConfirmPacket> boomerang = new PacketBoomerangForGameServer<PurchasedGemAmountRequestPacket, PurchasedGemAmountConfirmPacket>(packet);
        // The coroutine runs on StaticMonoBehaviour instead of this dialog, so closing the dialog
        // does not stop the pending request.
        StaticMonoBehaviour.Instance.StartCoroutine(boomerang.Go(StaticMonoBehaviour.Instance,
            (confirm) =>
            {
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0
                    , UIStringDatas.GetStringData(UIStringDatas.StringData.PurchasedGemTitle)
                    , UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm)
                    , string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.PurchasedGemAmount), confirm.Gem), null, -1, string.Empty, true);
            }, true, null, false));
    }

    /// <summary>
    /// Single handler for every button. It compares the target against each known button in order,
    /// and anything unmatched falls through to the close path at the end.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        if (target == m_memberNumberCopyButton.gameObject)
        {
            Util.DevLog("멤버 넘버 복사 버튼 클릭");
        }
        else if (target == m_customerCenterButton.gameObject)
        {
            //고객센터는 외부 URL을 그대로 활용합니다.
            string url = LocalFormulaTable.Get(LocalFormulaDataTitle.CustomerCenterURL).Described;

            // Appends user ID, name, OS, app version and device model as query parameters. All but
            // the raw user ID are URL-escaped.
            url += string.Format("?u={0}&k={1}&ov={2}&av={3}&m={4}",
                Engine.Engine.Instance.UserID.RawValue,
                WWW.EscapeURL(Engine.Engine.Instance.UserName),
                WWW.EscapeURL(SystemInfo.operatingSystem),
                WWW.EscapeURL(ExecuteVersion.GetVersionString()),
                WWW.EscapeURL(SystemInfo.deviceModel));

            // Closes any earlier view first so the dialog never holds two web views at once.
            CloseWebView();

            m_webView = Util.CreateWebView(Engine.Engine.Instance.UIRoot,
                url, new Vector2(0f, 90), Vector2.zero, null);

            // The popup's close action closes the web view, tying the two lifetimes together.
            Engine.Engine.Instance.UIContainer.CreateEventNoticePopUp(UIStringDatas.GetStringData(UIStringDatas.StringData.CustomerCenter), null, CloseWebView);
        }
        else if (target == m_logOutButton.gameObject)
        {
            LogOut();
        }
        else if (target == m_purchasedGemButton.gameObject)
        {
            ShowPurchasedGem();
        }
        else if (target == m_couponInputButton.gameObject)
        {
            CouponInputDialog();
        }
        else if (target == m_cleanCacheButton.gameObject)
        {
            ClearCache();
        }
        else if (target == m_creditButton.gameObject)
        {
            Util.DevLog("Credit Button Clicked!");

            // Exactly one of the two scene logic references is set in Start. If neither is, the
            // button was disabled there.
            if (m_villageLogic != null)
                m_villageLogic.LoadCreditScene();
            else if (m_campFireLogic != null)
                m_campFireLogic.LoadCreditScene();
        }
        else if (target == m_termsButton.gameObject)
        {
            m_webView = Util.CreateWebView(Engine.Engine.Instance.UIRoot,
                WebEvent.GetTermsUrl(), new Vector2(0f, 90), Vector2.zero, null);

            Engine.Engine.Instance.UIContainer.CreateEventNoticePopUp(UIStringDatas.GetStringData(UIStringDatas.StringData.AgreementInfo), null, CloseWebView);
        }
        else
        {
            // Close path: a notice is shown only when graphic quality differs from the Start
            // snapshot, then all options are applied and the dialog fades out immediately.
            if (NotifySomeOptionsApplyToRestart() == true)
            {
                string msgAp = UIStringDatas.GetStringData(UIStringDatas.StringData.TextureQualityChangeMsg);

                Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(0, msgAp, null);
            }

            Options.Apply();

            this.fadeOutEffect(0f);
        }
    }

    /// <summary>
    /// Safe to call repeatedly. The null check makes a second call do nothing.
    /// </summary>
    private void CloseWebView()
    {
        if (m_webView == null)
            return;

        m_webView.Close();
        m_webView = null;
    }

    /// <summary>
    /// Only graphic quality is compared with its snapshot. Other option changes never trigger the
    /// restart notice.
    /// </summary>
    private bool NotifySomeOptionsApplyToRestart()
    {
        if (m_snapGraphicQuality != Options.GraphicQuality)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Account deletion entry. Guests see an extra warning before the flow continues, and other
    /// users go straight to BreakUpFlow.
    /// </summary>
    private void CheckGuest()
    {
        if (Engine.Engine.GuestLoginMode)
        {
            Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingWarning), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.GuestLoginStateLogoutNotice),
                new System.Action(BreakUpFlow), -1, string.Empty, true, false, false);
        }
        else
        {
            BreakUpFlow();
        }
    }

    /// <summary>
    /// Guests skip straight to the deletion request. A guild member only sees a notice with no
    /// action, and a user without a guild must confirm before the deletion request is sent.
    /// </summary>
    private void BreakUpFlow()
    {
        if (Engine.Engine.GuestLoginMode)
        {
            ProcessLogOutPacket();
        }
        else
        {
            if (Engine.Engine.Instance.GuildManager.myGuildInfo.GuildID != GuildID.Invalid)
            {
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingWarning), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.BreakUpNoticeGuild),
                    null, -1, string.Empty, true, false, false);
            }
            else
            {
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingWarning), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.AccountDeleteAlertMessage),
                    new System.Action(ProcessLogOutPacket), -1, string.Empty, true, false, false);
            }
        }
    }

    /// <summary>
    /// Sends the deletion request. A result byte of zero counts as success, while any other result
    /// or a transport failure shows the same failure notice.
    /// </summary>
    private void ProcessLogOutPacket()
    {
        SecessionRequestPacket packet = new SecessionRequestPacket();
        PacketBoomerangForGameServer<SecessionRequestPacket, SecessionConfirmPacket> boomerang = new PacketBoomerangForGameServer<SecessionRequestPacket, SecessionConfirmPacket>(packet);
        System.Action<SecessionConfirmPacket> onSuccess = (p) =>
        {
            if ((byte)p.Result == 0)
            {
                if (Engine.Engine.Instance.NetworkIsAlive)
                {
                    Engine.Engine.Instance.Network.Close();
                }

                // After a successful deletion the platform link is broken, term agreement is
                // reset, and the game restarts from the booting scene.
                SocialPlatform.Instance.BreakUp();

                Options.AgreeTerm = false;
                Options.SaveData();

                Debug.LogError("Unlink Needed");

                AssetBundleUtil.LoadBootingScene();
            }
            else
            {
                ShowSecessionFailDialog();
            }
        };
        System.Action<PacketBoomerangResult> onFail = (r) =>
        {
            ShowSecessionFailDialog();
        };
        StartCoroutine(boomerang.Go(this, onSuccess, false, onFail, false));
    }

    /// <summary>
    /// Only one coupon dialog at a time. The stored reference blocks reopening until the instance
    /// is destroyed, since Unity's null comparison then reports it as null.
    /// </summary>
    void CouponInputDialog()
    {
        if (m_couponInputDialog != null)
            return;

        m_couponInputDialog = Instantiate(m_couponInputDialogPrefab);
        // Parented under this dialog with unit scale at the origin, so it sits over the settings
        // UI and is destroyed along with it.
        m_couponInputDialog.transform.parent = this.transform;
        m_couponInputDialog.transform.localScale = Vector3.one;
        m_couponInputDialog.transform.localPosition = Vector3.zero;
        m_couponInputDialog.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.CouponReceiveInfoStr),
            UIStringDatas.GetStringData(UIStringDatas.StringData.CouponReceive));
    }

    private void ShowSecessionFailDialog()
    {
        Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
           UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
           UIStringDatas.GetStringData(UIStringDatas.StringData.SystemSettingBreakUpStr),
           null, -1, string.Empty, true, false, false);
    }

    private void ShowBuyFailDialog(string msg)
    {
        Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
           UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
           msg,
           null, -1, string.Empty, true, false, false);
    }


    #region 계정 연동 관련

    /// <summary>
    /// Runs the pending refresh once and clears it, so a later reply cannot trigger a stale
    /// callback.
    /// </summary>
    void OnAddLoginAccountRecieve()
    {
        if (AddLoginAccountCallback != null)
        {
            AddLoginAccountCallback.Invoke();
            AddLoginAccountCallback = null;
        }
    }

    /// <summary>
    /// Runs after a successful platform authentication. It waits for that platform's access token,
    /// then asks the game server to attach the account to the current user.
    /// </summary>
    IEnumerator AddLoginAccountRequest(PlatformID platformId)
    {
        // Polls once per frame. If the token never appears, the coroutine keeps waiting until this
        // dialog is destroyed.
        while (string.IsNullOrEmpty(SocialPlatform.Instance.GetAccessTokenWithLoginType(platformId)) == true)
        {
            yield return null;
        }

        // The current token is kept so the failure path can put it back after the engine token was
        // replaced for the request.
        string prevAccessToken = Engine.Engine.AccessToken;

        Engine.Engine.AccessToken = SocialPlatform.Instance.GetAccessTokenWithLoginType(platformId);

        AddLoginAccountRequestPacket packet = new AddLoginAccountRequestPacket();
        packet.NewAccessToken = Engine.Engine.AccessToken;
        packet.Platform_ID = platformId;

        PacketBoomerangForGameServer<AddLoginAccountRequestPacket, AddLoginAccountConfirmPacket> boomerang = new PacketBoomerangForGameServer<AddLoginAccountRequestPacket, AddLoginAccountConfirmPacket>(packet);
        StartCoroutine(boomerang.Go(this,
            (confirm) =>
            {
                if (confirm.IsSuccess)
                {
                    SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventWithType(LogEventType.authenticate_sns);

                    // Once the new account is attached, the guest login is signed out and the
                    // stored guest token is cleared and saved.
                    SocialPlatform.Instance.LogOut(PlatformID.GUEST);

                    LocalDataContainer.GuestLoginTokenValue = string.Empty;
                    LocalDataContainer.SaveData();

                    // The server's platform list replaces the local one, so the refresh callback
                    // disables the newly linked button.
                    Engine.Engine.LoginedAccount = confirm.PlatformTypeList;
                }
                // Called whether or not IsSuccess is set, so the buttons are always refreshed
                // after a reply.
                OnAddLoginAccountRecieve();
            },
            false,
            (fail) =>
            {
                SocialPlatform.Instance.LogOut(platformId);

                OnAddLoginAccountRecieve();

                // On transport failure the new platform is signed out and the previous engine
                // token restored, after the refresh callback has run.
                Engine.Engine.AccessToken = prevAccessToken;
            }, true));
    }

    /// <summary>
    /// Failed authentication skips the server request but still runs the pending refresh.
    /// </summary>
    private void OnAuthenticate(bool success, PlatformID platformID)
    {
        if (success == true)
        {
            StartCoroutine(AddLoginAccountRequest(platformID));
        }
        else
        {
            OnAddLoginAccountRecieve();
        }
    }

    /// <summary>
    /// Maps the clicked button to a platform, arms the refresh callback, and starts authentication.
    /// When the target matches no button, platformID stays INVALID_PLATFORM_ID.
    /// </summary>
    public void OnAndroidAccountButtonClick(GameObject target)
    {
        PlatformID platformID = PlatformID.INVALID_PLATFORM_ID;

        for (int i = 0; i < m_androidButtons.Length; i++)
        {
            if (target == m_androidButtons[i].gameObject)
            {
                switch (i)
                {
                    case 0:
                        platformID = PlatformID.FACEBOOK;
                        break;
                    case 1:
                        platformID = PlatformID.GOOGLE;
                        break;
                    case 2:
                        platformID = PlatformID.TWITTER;
                        break;
                }
            }
        }

        // Set before Authenticate so the refresh is in place however quickly the authentication
        // callback fires.
        AddLoginAccountCallback = SetAndroidConnectedData;

        SocialPlatform.Instance.Authenticate(platformID, (success) =>
        {
            OnAuthenticate(success, platformID);
        });
    }

    /// <summary>
    /// iOS counterpart of OnAndroidAccountButtonClick, using the m_iosButtons order and
    /// SetIosConnectedData as the refresh.
    /// </summary>
    public void OnAppleAccountButtonClick(GameObject target)
    {
        PlatformID platformID = PlatformID.INVALID_PLATFORM_ID;

        for (int i = 0; i < m_iosButtons.Length; i++)
        {
            if (target == m_iosButtons[i].gameObject)
            {
                if (i == 0)
                {
                    platformID = PlatformID.FACEBOOK;
                }
                else if (i == 1)
                {
                    platformID = PlatformID.GAMECENTER_IOS;
                }
                else if (i == 2)
                {
                    platformID = PlatformID.TWITTER;
                }
            }
        }

        AddLoginAccountCallback = SetIosConnectedData;

        SocialPlatform.Instance.Authenticate(platformID, (success) =>
        {
            OnAuthenticate(success, platformID);
        });
    }
    #endregion
}
