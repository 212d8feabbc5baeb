/*
 * Runs the guild map screen as a Unity dialog. Awake builds the top goods bar, hides the new
 * badges, assigns textures to four background layers and seven layer buttons, sizes them for
 * parallax and hides the backgrounds. OpenGuildMapDialog requests the player's guild info and
 * starts a once-per-second check of the guild battle window. On a successful reply,
 * OnReceiveGuildInfo creates the map renderer, wiring its clicks to OnButtonClick and its drags to
 * OnBackgroundlMove, then shows the backgrounds, labels, flag and badges. Each sub dialog opened
 * from a button is handed InvalidateGuildButton as its callback, and m_parallaxScale set in
 * SetTextureSize is reused when dragging.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildMapDialog : DialogComponent
{
    /// <summary>
    /// Holds an invalid placeholder until OnReceiveGuildInfo stores the server reply.
    /// InvalidateGuildButton and OnFlagMaterialCallback read this field, so before a reply they see
    /// the placeholder.
    /// </summary>
    private GuildInfo targetGuildInfo = GuildManager.MakeInvalidGuildInfo();

    /// <summary>
    /// Built as a new list from the reply's member array on every successful OnReceiveGuildInfo.
    /// </summary>
    private List<GuildMemberInfo> targetGuildMemberInfos;

    // 테스트용
    private int[] m_buttonLayerGroup = new int[] { 0, 0, 0, 1, 1, 1, 2 };

    /// <summary>
    /// Only COUNT (7) is read here: it sizes m_originLayerButtonSize and matches the seven entries
    /// of m_buttonLayerGroup and the layer button arrays.
    /// </summary>
    public enum BUTTON_STATE
    {
        INFO,
        RANKING,
        VERSUS,
        SHOP,
        MISSION,
        TOWN,
        BOARD,
        COUNT,
    };

    /// <summary>
    /// OnButtonClick casts the renderer's int to this enum. Only INFO through BATTLE1 open
    /// anything; BATTLE2 to BATTLE4, TOTAL_COUNT and out-of-range values do nothing.
    /// </summary>
    public enum GUILD_STATE
    {
        NONE = 0,
        GUILD_INFO,
        GUILD_RANKING,
        GUILD_MISSION,
        GUILD_BOARD,
        GUILD_SHOP,
        GUILD_BATTLE1,
        GUILD_BATTLE2,
        GUILD_BATTLE3,
        GUILD_BATTLE4,
        TOTAL_COUNT,
    }

    private enum DIRECTION
    {
        LEFT,
        RIGHT
    };

    /// <summary>
    /// The four background depth groups. COUNT drives the sizing loop in SetTextureSize, and
    /// GROUP4, the last layer, gets native-size textures and hosts the guild flag.
    /// </summary>
    private enum LAYER
    {
        GROUP1,
        GROUP2,
        GROUP3,
        GROUP4,
        COUNT,
    }

    /// <summary>
    /// Each layer's pair of texture loaders: index 0 is placed left of centre and index 1 right of
    /// centre by SetGuildTextureLoader.
    /// </summary>
    [Serializable]
    public class GuildTextureLoader
    {
        public UITextureLoaderFromAssetBundle[] m_guildTextureLoader;
    }

    /// <summary>
    /// SetGridPivot reads this view's contentPivot to decide which hint arrow to hide.
    /// </summary>
    [SerializeField]
    private UIScrollView m_guildScrollView;
    [SerializeField]
    private UIGrid m_guildMapGrid;
    [SerializeField]
    private GuildMapRenderer m_guildMapRendererPrefab;
    [SerializeField]
    private TopGoodsBar m_topGoodsBarPrefab;
    [SerializeField]
    private GameObject m_topGoodsBarAnchor;
    /// <summary>
    /// One transform per layer. They stay hidden until guild info arrives, and OnBackgroundlMove
    /// shifts each by its own factor. The GROUP4 entry must have GuildFlagObject and
    /// GuildMapAssetTexture1 children.
    /// </summary>
    [SerializeField]
    private Transform[] m_background;
    [SerializeField]
    private GameObject m_flagPrefab;
    [SerializeField]
    private UIWidget m_flagClipWidget;

    [Header("-- GUILD MAP TEXTURE --")]
    [SerializeField]
    private UIWidget[] m_textureBackgroundSize;
    [SerializeField]
    private GuildTextureLoader[] m_guildTexture;

    [SerializeField]
    [Header("-- GUILD BUTTON --")]
    private UIButton[] m_guildLayerButton;

    [SerializeField]
    [Header("-- GUILD BUTTON NEWBADGE --")]
    private Transform m_guildInfoNewBadge;
    [SerializeField]
    private Transform m_guildMissionNewBadge;
    [SerializeField]
    private Transform m_guildVersusNewBadge;
    [SerializeField]
    private Transform m_guildShopNewBadge;
    [SerializeField]
    private Transform m_guildRankingNewBadge;
    [SerializeField]
    private Transform m_guildBoardNewBadge;
    [SerializeField]
    private Transform m_updateNewBadge;

    [SerializeField]
    [Header("-- GUILD BUTTON LABEL --")]
    private UILabel m_guildInfoLabel;
    [SerializeField]
    private UILabel m_guildMissionLabel;
    [SerializeField]
    private UILabel m_guildVersusLabel;
    [SerializeField]
    private UILabel m_guildShopLabel;
    [SerializeField]
    private UILabel m_guildRankingLabel;
    [SerializeField]
    private UILabel m_guildBoardLabel;
    [SerializeField]
    private UILabel m_guildTownLabel;

    [SerializeField]
    [Header("-- GUILD BUTTON BACKGROUND --")]
    private UITextureLoaderFromAssetBundle[] m_guildLayerButtonBackground;
    [SerializeField]
    private Transform m_guildFlagObjectAnchor;

    [SerializeField]
    [Header("-- GUILD BUTTON ANCHOR --")]
    private Transform[] m_buttonAnchor;
    /// <summary>
    /// Holds the scroll hint arrows: SetGridPivot shows it and the first drag hides it.
    /// </summary>
    [SerializeField]
    private Transform m_arrowAnchor;

    [Header("-- GUILD FLAG --")]
    [SerializeField]
    private GameObject m_guildFlagObject;

    [Header("-- GUILD BATTLE ANI --")]
    [SerializeField]
    private GameObject m_guildBattleOpenTimeObj;
    [SerializeField]
    private UILabel m_guildBattleOpenTimeLabel;

    /// <summary>
    /// 스케일 작아지는 비율
    /// </summary>
    public float m_parallaxReductionFactor = 1.3f;
    /// <summary>
    /// Width a layer texture has before parallax enlargement; each deeper layer adds a multiple of
    /// m_textureDiffSize to it.
    /// </summary>
    private const float m_textureBaseSize = 2048.0f;
    private const float m_textureDiffSize = 774.0f;

    private TopGoodsBar m_topGoodsBar;

    // 원본 shopdialog 버튼 사이즈.
    private int[] m_originLayerButtonSize;

    /// <summary>
    /// Cleared whenever a new flag is created, and set once OnFlagMaterialCallback has moved the
    /// flag object, so the move happens only once per flag.
    /// </summary>
    private bool m_isFlagPositionSet = false;
    /// <summary>
    /// Lets OnBackgroundlMove hide the arrows only on the first drag after each successful guild
    /// info reply.
    /// </summary>
    private bool m_isFirstDrag = false;

    /// <summary>
    /// Click debounce for OnButtonClickObject. It is cleared on a click and restored 0.5 seconds
    /// later by onButtonsEnableTrue.
    /// </summary>
    private bool m_isButtonEnable = true;
    /// <summary>
    /// Set from outside; OnCleateShopDialog forwards the top bar's shop index to it.
    /// </summary>
    public Action<int> m_showShopDialog = null;

    /// <summary>
    /// Recomputed in SetTextureSize as m_parallaxReductionFactor minus 1, clamped to 0.1 to 0.5.
    /// With the default 1.3 it stays about 0.3.
    /// </summary>
    float m_parallaxScale = 0.3f;

    /// <summary>
    /// Created lazily by InitGuildFlagObject and reused afterwards. While it is null,
    /// SetTextureSize and SetGuildMapGuildFlag skip the flag.
    /// </summary>
    private GuildFlagScirpt m_showWindowFlag = null;

    /// <summary>
    /// OnGuildBattlePossibleTime loops while this is true, and this class never changes it, so the
    /// loop ends only when Unity stops the coroutine, for example on disable or destroy.
    /// </summary>
    private bool m_notGuildBattleTime = true;


    /// <summary>
    /// Runs before any guild data exists, so InitTexture sizes layers with no flag yet, and the
    /// backgrounds stay hidden until OnReceiveGuildInfo.
    /// </summary>
    protected override void Awake()
    {
        InitializeTopGoodsbar();
        InitializeGuildMapDialog();
        // 텍스처 설정
        InitTexture();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// Creates the bar only once. Its exit button calls OnExitButtonClick and its shop button calls
    /// OnCleateShopDialog.
    /// </summary>
    private void InitializeTopGoodsbar()
    {
        if (m_topGoodsBar == null)
        {
            // A player whose guild ID is valid gets the gold-and-jewels bar; a player without a
            // guild gets the text-button variant.
            TopGoodsBarType currentTopGoodsbarType
                = Engine.Instance.GuildManager.myGuildInfo.GuildID != GuildID.Invalid ? TopGoodsBarType.GuildGoldAndJewelsButton : TopGoodsBarType.GuildTextButton;

            m_topGoodsBar = Instantiate(m_topGoodsBarPrefab);
            // Setting parent keeps the old world scale, so the local scale is reset to one to
            // match the anchor's space.
            m_topGoodsBar.transform.parent = m_topGoodsBarAnchor.transform;
            m_topGoodsBar.transform.localScale = Vector3.one;

            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTitle), OnExitButtonClick, OnCleateShopDialog, null, currentTopGoodsbarType);
        }
    }

    /// <summary>
    /// All seven badges start hidden. InvalidateGuildButton later turns on only the versus, info,
    /// ranking and mission badges; the shop, board and update badges are never shown here.
    /// </summary>
    private void InitializeGuildMapDialog()
    {
        // 뉴배지
        m_guildInfoNewBadge.gameObject.SetActive(false);
        m_guildMissionNewBadge.gameObject.SetActive(false);
        m_guildVersusNewBadge.gameObject.SetActive(false);
        m_guildShopNewBadge.gameObject.SetActive(false);
        m_guildRankingNewBadge.gameObject.SetActive(false);
        m_guildBoardNewBadge.gameObject.SetActive(false);
        m_updateNewBadge.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each of the four layers gets two texture names; the last layer uses the same name on both
    /// loaders. Then the seven button backgrounds get their textures.
    /// </summary>
    private void InitTexture()
    {
        // 텍스쳐 로딩
        m_guildTexture[0].m_guildTextureLoader[0].SetTextureName("guildmap_5_01");
        m_guildTexture[0].m_guildTextureLoader[1].SetTextureName("guildmap_5_02");

        m_guildTexture[1].m_guildTextureLoader[0].SetTextureName("guildmap_3_01");
        m_guildTexture[1].m_guildTextureLoader[1].SetTextureName("guildmap_3_02");

        m_guildTexture[2].m_guildTextureLoader[0].SetTextureName("guildmap_2_01");
        m_guildTexture[2].m_guildTextureLoader[1].SetTextureName("guildmap_2_02");

        m_guildTexture[3].m_guildTextureLoader[0].SetTextureName("guildmap_1_01");
        m_guildTexture[3].m_guildTextureLoader[1].SetTextureName("guildmap_1_01");

        m_guildLayerButtonBackground[0].SetTextureName("guildmap_btn4");
        m_guildLayerButtonBackground[1].SetTextureName("guildmap_btn5");
        m_guildLayerButtonBackground[2].SetTextureName("guildmap_btn3");
        m_guildLayerButtonBackground[3].SetTextureName("guildmap_btn2");
        m_guildLayerButtonBackground[4].SetTextureName("guildmap_btn1");
        m_guildLayerButtonBackground[5].SetTextureName("guildmap_btn6");
        m_guildLayerButtonBackground[6].SetTextureName("guildmap_btn0");

        // 원본 사이즈 넣기.
        int iCount = (int)BUTTON_STATE.COUNT;
        // Original widths are saved before SetTextureSize resizes the buttons, so every resize
        // scales from these values instead of compounding earlier ones.
        m_originLayerButtonSize = new int[iCount];
        for (int i = 0; i < iCount; i++)
        {
            m_originLayerButtonSize[i] = m_guildLayerButtonBackground[i].GetComponent<UITexture>().width;
        }

        // Sizing runs once here; later changes to m_parallaxReductionFactor are clamped in
        // OnBackgroundlMove but do not resize layers.
        SetTextureSize();

        // Deactivation guildmap texture.
        for (int i = 0; i < m_background.Length; i++)
        {
            // The map stays hidden until a guild info reply arrives, and on a failed reply the
            // dialog fades out without ever showing it.
            m_background[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called on every successful guild info reply, so labels pick up the current string table.
    /// </summary>
    private void InitStaticLabel()
    {
        m_guildInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildInformation);
        m_guildMissionLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildMissionPage);
        m_guildVersusLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleLabel);
        m_guildShopLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildShopTitleStr);
        m_guildRankingLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildRankingNotice);
        m_guildBoardLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildChatPage);
        m_guildTownLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TownBtnLabel);
    }

    /// <summary>
    /// Recomputes four badges from the guild manager, the mission manager and the reward tables.
    /// Sub dialogs receive this method as their callback.
    /// </summary>
    private void InvalidateGuildButton()
    {
        GuildMemberInfo myGuildMemberInfo;
        Engine.Instance.GuildManager.FindMyGuildMemberInfo(out myGuildMemberInfo);

        // 길드 전쟁 버튼.
        var missionStoryModeInfo = Engine.Instance.MissionManager.GetSyncedMissionStoryMode("Stage_Join_History", MissionStoryModeInfo.MissionStoryModeConditionSpecial.GuildBattle);
        // Example: with Repeat_Count 3 and NowCount 4 the battle counts as finished and the badge
        // shows; if no synced mission is found it counts as not finished.
        bool isGuildBattleFinished = missionStoryModeInfo != null && missionStoryModeInfo.NowCount > missionStoryModeInfo.Repeat_Count;
        m_guildVersusNewBadge.gameObject.SetActive(isGuildBattleFinished || myGuildMemberInfo.IsReward);

        // 길드 정보 버튼.
        bool isThereInvitations = Engine.Instance.GuildManager.myGuildAcceptInfos.Count > 0;
        // Shows when there are pending join requests, or when the player is marked as attended
        // today in the displayed guild and the attendance reward flag is set.
        m_guildInfoNewBadge.gameObject.SetActive(isThereInvitations || (targetGuildInfo.IsAttendedMemberToday(Engine.Instance.UserID) && myGuildMemberInfo.IsAttendReward)); // 가입 신청자가 있거나 출석보상 받을 수 있는 경우.

        // 길드 랭킹 버튼.
        bool isContributionAccomplished = myGuildMemberInfo.LastWeekContribution >= GuildContributionRewardTable.GetGuildContributionRewardInfo(GuildContributionPointType.Point50).Min;
        // Shows when last week's contribution reaches the minimum of the Point50 reward tier and
        // that contribution reward is not yet flagged as received.
        m_guildRankingNewBadge.gameObject.SetActive(isContributionAccomplished && !myGuildMemberInfo.IsContributionReward);

        // 길드 미션 버튼.
        bool isWeeklyMissionClear = Engine.Instance.GuildManager.IsGuildMissionClear();
        // When the UseGuildMissionWeeklyTab formula value is 0, the non-weekly clear check
        // replaces the weekly one.
        if (GuildFormulaTable.GetGuildFormulaInfo(GuildFormulaName.UseGuildMissionWeeklyTab).Value == 0)
        {
            isWeeklyMissionClear = Engine.Instance.GuildManager.IsGuildMissionClearNotWeekly();
        }

        m_guildMissionNewBadge.gameObject.SetActive(isWeeklyMissionClear);
    }

    private void RefreshGuildMapDialog()
    {
    }

    /// <summary>
    /// Example with factor 1.3 and scale 0.3: layer sizes are 2048 plus 774 × (index+1) × 0.3,
    /// giving 2280, 2512, 2744 and 2976. The ratios are about 1.113, 1.227, 1.340 and 1.453. A
    /// factor of 1.8 clamps to 0.5, and 1.05 clamps to 0.1.
    /// </summary>
    private void SetTextureSize()
    {
        int layerIndex = 0;
        int layerSize = 0;
        float diffScale = 0.0f;

        // 시차 스케일 나누기.
        m_parallaxScale = m_parallaxReductionFactor - (1.0f);

        m_parallaxScale = Mathf.Min(m_parallaxScale, 0.5f);
        m_parallaxScale = Mathf.Max(m_parallaxScale, 0.1f);
        for (int i = 0; i < (int)LAYER.COUNT; i++)
        {
            // 레이어별 배경 사이즈
            layerSize = (int)(m_textureBaseSize + m_textureDiffSize * (layerIndex + 1) * m_parallaxScale);

            // 원본 대비 비율
            diffScale = layerSize / m_textureBaseSize;

            SetLayer(layerIndex, layerSize, diffScale);
            // This only increments layerIndex by one, so it always equals i.
            layerIndex = ++layerIndex;
        }

        // When a flag already exists, it is placed 20% of the texture width left of the last
        // layer's first texture, the same rule OnFlagMaterialCallback applies.
        if (m_showWindowFlag != null)
        {
            m_guildFlagObject.transform.localPosition = new Vector3(m_guildTexture[(int)LAYER.GROUP4].m_guildTextureLoader[0].transform.localPosition.x -
                m_guildTexture[(int)LAYER.GROUP4].m_guildTextureLoader[0].gameObject.GetComponent<UITexture>().width * 0.2f, m_guildFlagObject.transform.localPosition.y,
                m_guildFlagObject.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Buttons are positioned before the layer textures are resized, and both use the same ratio
    /// for this layer.
    /// </summary>
    private void SetLayer(int layerIndex, int layerSize, float diffScale)
    {
        // Set layer button.
        SetLayerButton(layerIndex, diffScale);

        // Set guild texture loader.
        SetGuildTextureLoader(m_guildTexture[layerIndex].m_guildTextureLoader, layerIndex, layerSize);
    }

    /// <summary>
    /// m_buttonLayerGroup puts buttons 0 to 2 on layer 0, buttons 3 to 5 on layer 1 and button 6 on
    /// layer 2; layer 3 has none. Example: an anchor at x 100 on layer 0 puts the button at about
    /// 111.3.
    /// </summary>
    private void SetLayerButton(int layerIndex, float diffScale)
    {
        // Compare target layer & button layer number.
        for (int buttonIndex = 0; buttonIndex < m_buttonLayerGroup.Length; buttonIndex++)
        {
            if (m_buttonLayerGroup[buttonIndex] == layerIndex)
            {
                // 버튼 위치조정
                m_guildLayerButton[buttonIndex].transform.localPosition = new Vector3(m_buttonAnchor[buttonIndex].transform.localPosition.x * diffScale,
                    m_guildLayerButton[buttonIndex].transform.localPosition.y, m_guildLayerButton[buttonIndex].transform.localPosition.z);

                // 03/10 불 사각형 버튼 텍스쳐 동글동글해짐.
                if (buttonIndex == 1 || buttonIndex == 2 || buttonIndex == 5 || buttonIndex == 6)
                {
                    // Only buttons 1, 2, 5 and 6 are reset to the texture's native size before
                    // their width is scaled below.
                    m_guildLayerButtonBackground[buttonIndex].GetComponent<UITexture>().MakePixelPerfect();
                }

                // 버튼 크기 조정.
                m_guildLayerButtonBackground[buttonIndex].GetComponent<UITexture>().width = (int)(m_originLayerButtonSize[buttonIndex] * diffScale);
            }
        }
    }

    /// <summary>
    /// Middle layers split the layer width into two halves that meet at the centre, for example
    /// 1140 each at ±570 for 2280. The last layer keeps native texture size and offsets each by
    /// half the layer width minus half the texture width, so the outer edges line up with the layer
    /// edges.
    /// </summary>
    private void SetGuildTextureLoader(UITextureLoaderFromAssetBundle[] textureLoader, int layerIndex, int layerSize)
    {
        int widthPos = 0;
        m_textureBackgroundSize[layerIndex].width = layerSize;

        // 마지막 레이어
        if (layerIndex == (int)LAYER.GROUP4)
        {
            textureLoader[0].gameObject.GetComponent<UITexture>().MakePixelPerfect();
            textureLoader[1].gameObject.GetComponent<UITexture>().MakePixelPerfect();

            // 슬롯간 이격.
            widthPos = (int)(m_textureBackgroundSize[layerIndex].width * 0.5f - textureLoader[0].gameObject.GetComponent<UITexture>().width * 0.5f);
        }
        else // 나머지 레이어들
        {
            textureLoader[0].gameObject.GetComponent<UITexture>().width = (int)(layerSize * 0.5f);
            textureLoader[1].gameObject.GetComponent<UITexture>().width = (int)(layerSize * 0.5f);

            // 슬롯간 이격.
            widthPos = (int)(textureLoader[0].gameObject.GetComponent<UITexture>().width * 0.5f);
        }

        textureLoader[0].transform.localPosition = new Vector3(-widthPos, textureLoader[0].transform.localPosition.y, textureLoader[0].transform.localPosition.z);
        textureLoader[1].transform.localPosition = new Vector3(widthPos, textureLoader[1].transform.localPosition.y, textureLoader[1].transform.localPosition.z);
    }

    /// <summary>
    /// The pivot is read before ResetPosition. A right pivot hides Anchor_Arrow1, a left pivot
    /// hides Anchor_Arrow2, and any other pivot leaves both arrows showing.
    /// </summary>
    private void SetGridPivot()
    {
        var previousContentPivot = m_guildScrollView.contentPivot;
        m_guildScrollView.ResetPosition();

        m_arrowAnchor.gameObject.SetActive(true);
        if (previousContentPivot == UIWidget.Pivot.Right)
        {
            m_arrowAnchor.transform.FindChild("Anchor_Arrow1").gameObject.SetActive(false);
        }
        else if (previousContentPivot == UIWidget.Pivot.Left)
        {
            m_arrowAnchor.transform.FindChild("Anchor_Arrow2").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Requires valid guild info rather than HasJoinedGuild, and always opens the player's own
    /// guild.
    /// </summary>
    private void OpenGuildInfogDialog()
    {
        // 길드가 없다면 길드 창이 열리지 않아야 함.
        if (Engine.Instance.GuildManager.myGuildInfo.IsValidGuildInfo())
        {
            Engine.Instance.UIContainer.CreateGuildInfoDialog(Engine.Instance.GuildManager.myGuildInfo.GuildID, 0, false, InvalidateGuildButton);
        }
    }

    /// <summary>
    /// Like the other Open methods below, it does nothing unless the player has joined a guild.
    /// </summary>
    private void OpenGuildMissionDialog()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.UIContainer.CreateGuildMissionDialog(InvalidateGuildButton);
        }
    }

    private void OpenGuildRankingDialog()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.UIContainer.CreateGuildRankingDialog(InvalidateGuildButton);
        }
    }

    private void OpenGuildVersusDialog()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.UIContainer.CreateGuildVersusDialog(InvalidateGuildButton);
        }

    }

    private void OpenGuildBoardDialog()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.UIContainer.CreateGuildBoardDialog(InvalidateGuildButton);
        }
    }

    private void OpenGuildShopDialog()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.UIContainer.CreateShopDialog(ShopType.Guild, 0, InvalidateGuildButton);
        }
    }

    /// <summary>
    /// Loads the village scene in place of the map; the false argument is passed unchanged to
    /// LoadPeaceLevel.
    /// </summary>
    private void GoingGuildTown()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            Engine.Instance.LoadPeaceLevel("SceneVillage_R", false);
        }
    }

    /// <summary>
    /// Without a guild no request is sent, so the map stays hidden, but the battle time object is
    /// still set up and polled. Each call starts one more polling coroutine, and each successful
    /// reply adds another renderer.
    /// </summary>
    public void OpenGuildMapDialog()
    {
        if (Engine.Instance.GuildManager.HasJoinedGuild())
        {
            var myGuildID = Engine.Instance.GuildManager.myGuildInfo.GuildID;
            Engine.Instance.GuildManager.SendGuildInfoRequestPacket(myGuildID, true, OnReceiveGuildInfo);
        }

        InitGuildBattleOpenTimeObj();
        StartCoroutine(OnGuildBattlePossibleTime());
    }

    /// <summary>
    /// Shows or hides the flag object; it does nothing before the flag has been created.
    /// </summary>
    public void SetGuildMapGuildFlag(bool isAlpha)
    {
        if (m_showWindowFlag != null)
        {
            m_showWindowFlag.gameObject.SetActive(isAlpha);
        }
    }

    /// <summary>
    /// A failed request fades the dialog out at once. On success the renderer is created before
    /// SetGridPivot resets the scroll view, and the badges are refreshed last, after
    /// targetGuildInfo holds the reply.
    /// </summary>
    public void OnReceiveGuildInfo(bool succeeded, GuildInfoRequestPacket sent, GuildInfoConfirmPacket received)
    {
        if (succeeded == false)
        {
            fadeOutEffect(0.0f);
            return;
        }

        targetGuildInfo = received.GuildInfo;
        targetGuildMemberInfos = new List<GuildMemberInfo>(received.GuildMemberInfos);

        // 길드 지도 UI 생성.
        GuildMapRenderer renderer = Instantiate(m_guildMapRendererPrefab);
        renderer.transform.parent = m_guildMapGrid.transform;
        renderer.transform.localPosition = Vector3.zero;
        renderer.transform.localScale = Vector3.one;
        // The renderer reports taps as GUILD_STATE ints to OnButtonClick and drags as a reference
        // position to OnBackgroundlMove.
        renderer.SetData(OnButtonClick, OnBackgroundlMove, targetGuildInfo);

        // 길드 지도 UI 초기 위치 설정.
        SetGridPivot();

        // Activation guild map texture.
        for (int i = 0; i < m_background.Length; i++)
        {
            m_background[i].gameObject.SetActive(true);
        }

        // Re-enables clicks and rearms the one-time arrow hiding for the new map.
        m_isButtonEnable = true;
        m_isFirstDrag = false;

        InitStaticLabel();

        InitGuildFlagObject(targetGuildInfo.GuildEmblem);

        InvalidateGuildButton();
    }

    /// <summary>
    /// Example with factor 1.3 and scale 0.3: layers get factors 1.3, 1.6, 1.9 and 2.2, so a
    /// reference x of 10 puts them at world x 13, 16, 19 and 22. Higher-indexed layers move
    /// further. The clamps keep both values in range even if changed in the Inspector.
    /// </summary>
    public void OnBackgroundlMove(Vector3 standardPos)
    {
        // 시차 스케일 나누기.
        m_parallaxScale = Mathf.Min(m_parallaxScale, 0.5f);
        m_parallaxScale = Mathf.Max(m_parallaxScale, 0.1f);
        m_parallaxReductionFactor = Mathf.Min(m_parallaxReductionFactor, 1.5f);
        m_parallaxReductionFactor = Mathf.Max(m_parallaxReductionFactor, 1.1f);
        for (int i = 0; i < m_background.Length; i++)
        {
            // 1.2 또는 1.3 밑 숫자 늘어나면 ㄹㅇ 무거움.
            float parallaxDistance = i * m_parallaxScale + m_parallaxReductionFactor;
            float originalPos = standardPos.x * parallaxDistance;

            Vector3 backgroundParallax = new Vector3(originalPos, m_background[i].position.y, m_background[i].position.z);
            m_background[i].position = backgroundParallax;
        }

        // The first drag after a reply hides the hint arrows for good, until the next reply rearms
        // it.
        if (m_isFirstDrag == false)
        {
            m_arrowAnchor.gameObject.SetActive(false);
            m_isFirstDrag = true;
        }
    }

    public void onButtonClickHelp()
    {
        Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Guild, SubHelpType.Help_Guild_1, Engine.Instance.UIContainer.transform, true);
    }

    // 03/13 무슨 용도인지 잘 모르겠음.
    public void OnButtonClick(int state)
    {
        // Unlike OnButtonClickObject, this path has no click debounce and no town case.
        GUILD_STATE guildState = (GUILD_STATE)state;

        switch (guildState)
        {
            case GUILD_STATE.GUILD_INFO:
                OpenGuildInfogDialog();
                break;

            case GUILD_STATE.GUILD_RANKING:
                OpenGuildRankingDialog();
                break;

            case GUILD_STATE.GUILD_MISSION:
                OpenGuildMissionDialog();
                break;

            case GUILD_STATE.GUILD_BOARD:
                OpenGuildBoardDialog();
                break;

            case GUILD_STATE.GUILD_SHOP:
                OpenGuildShopDialog();
                break;

            case GUILD_STATE.GUILD_BATTLE1:
                OpenGuildVersusDialog();
                break;

            case GUILD_STATE.NONE:
            default:
                break;
        }
    }

    /// <summary>
    /// Dispatches by the clicked object's name. Any click, even on an unknown name, starts the
    /// 0.5-second lockout.
    /// </summary>
    public void OnButtonClickObject(GameObject target)
    {
        if (m_isButtonEnable == false)
        {
            return;
        }

        // 버튼 연타 방지
        m_isButtonEnable = false;
        StartCoroutine(onButtonsEnableTrue());

        if (target.gameObject.name == "GuildInfoButton")
        {
            OpenGuildInfogDialog();
        }
        else if (target.gameObject.name == "GuildRankingButton")
        {
            OpenGuildRankingDialog();
        }
        else if (target.gameObject.name == "GuildMissionButton")
        {
            OpenGuildMissionDialog();
        }
        else if (target.gameObject.name == "GuildBoardButton")
        {
            OpenGuildBoardDialog();
        }
        else if (target.gameObject.name == "GuildShopButton")
        {
            OpenGuildShopDialog();
        }
        else if (target.gameObject.name == "GuildVersusButton")
        {
            OpenGuildVersusDialog();
        }
        else if (target.gameObject.name == "TownButton")
        {
            GoingGuildTown();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Restores clicks after 0.5 seconds of scaled time.
    /// </summary>
    IEnumerator onButtonsEnableTrue()
    {
        yield return new WaitForSeconds(0.5f);

        m_isButtonEnable = true;
    }

    public void OnGoToGuildMap()
    {
        // Nothing.
    }

    public void OnExitButtonClick()
    {
        fadeOutEffect(0);
    }

    /// <summary>
    /// Does nothing when no handler is assigned.
    /// </summary>
    public void OnCleateShopDialog(int index)
    {
        if (m_showShopDialog != null)
        {
            m_showShopDialog(index);
        }
    }

    /// <summary>
    /// An existing flag only has its keys and colours updated. Otherwise a new flag is built,
    /// parented under the last layer's GuildFlagObject child and moved to its Anchor sibling. IDs
    /// are ordered base, main, sub; colours are inner, outer, main, sub.
    /// </summary>
    private void InitGuildFlagObject(GuildEmblemInfo myGuildFlag)
    {
        if (m_showWindowFlag != null)
        {
            m_showWindowFlag.SetFlagKey(myGuildFlag.BaseIndex);
            m_showWindowFlag.SetFlagMainMarkKey(myGuildFlag.MainIndex);
            m_showWindowFlag.SetFlagSubMarkKey(myGuildFlag.SubIndex);
            m_showWindowFlag.SetFlagBaseColor(Util.IntToColor(myGuildFlag.BaseInnerColor));
            m_showWindowFlag.SetFlagLineColor(Util.IntToColor(myGuildFlag.BaseOutterColor));
            m_showWindowFlag.SetFlagMainMarkColor(Util.IntToColor(myGuildFlag.MainColor));
            m_showWindowFlag.SetFlagSubMarkColor(Util.IntToColor(myGuildFlag.SubColor));
        }
        else
        {
            GuildFlagDialog.GuildFlagInformation sampleGuildInfo = new GuildFlagDialog.GuildFlagInformation();
            sampleGuildInfo.m_ID = new int[3];
            sampleGuildInfo.m_color = new Color[4];

            // 길드 기폭 생성하면 위치 조절 해야함.
            m_isFlagPositionSet = false;

            sampleGuildInfo.m_ID[0] = myGuildFlag.BaseIndex;
            sampleGuildInfo.m_ID[1] = myGuildFlag.MainIndex;
            sampleGuildInfo.m_ID[2] = myGuildFlag.SubIndex;
            sampleGuildInfo.m_color[0] = Util.IntToColor(myGuildFlag.BaseInnerColor);
            sampleGuildInfo.m_color[1] = Util.IntToColor(myGuildFlag.BaseOutterColor);
            sampleGuildInfo.m_color[2] = Util.IntToColor(myGuildFlag.MainColor);
            sampleGuildInfo.m_color[3] = Util.IntToColor(myGuildFlag.SubColor);
            // The spawn position and 180° Y rotation are given here, but the position is replaced
            // right after parenting.
            m_showWindowFlag = CreateShowWindowFlag(sampleGuildInfo, Vector3.one, Quaternion.Euler(0, 180, 0), true);

            // 부모 붙일 곳
            m_showWindowFlag.transform.parent = m_background[(int)LAYER.GROUP4].FindChild("GuildFlagObject");
            // The large scale maps the flag model into the UI's pixel-sized units.
            m_showWindowFlag.gameObject.transform.localScale = new Vector3(150, 150, 200);
            m_showWindowFlag.gameObject.transform.localPosition = m_showWindowFlag.transform.parent.FindChild("Anchor").localPosition;

            // Clips the flag against the UI camera so it does not draw outside the dialog.
            m_showWindowFlag.setClipCoordFromWidget(Engine.Instance.UICamera, null);
        }
    }

    /// <summary>
    /// The callback is subscribed before the setters run, so any OnUpdateChange they raise reaches
    /// OnFlagMaterialCallback.
    /// </summary>
    private GuildFlagScirpt CreateShowWindowFlag(GuildFlagDialog.GuildFlagInformation info, Vector3 position, Quaternion rotation, bool isMyself)
    {
        GameObject newFlag = (GameObject)Instantiate(m_flagPrefab, position, rotation);
        GuildFlagScirpt flagParts = newFlag.GetComponent<GuildFlagScirpt>();

        // 깃발이 생성되고  머테리얼이 준비가 되면 동작 하는 콜백
        // this.OnFlagMaterialCallback 생성시점에  호출 되는거라 큰의미 없음.
        flagParts.OnUpdateChange += OnFlagMaterialCallback;

        flagParts.SetFlagKey(info.m_ID[0]);
        flagParts.SetFlagMainMarkKey(info.m_ID[1]);
        flagParts.SetFlagSubMarkKey(info.m_ID[2]);
        flagParts.SetFlagBaseColor(info.m_color[0]);
        flagParts.SetFlagLineColor(info.m_color[1]);
        flagParts.SetFlagMainMarkColor(info.m_color[2]);
        flagParts.SetFlagSubMarkColor(info.m_color[3]);

        return flagParts;
    }

    /// <summary>
    /// 메테리얼에 텍스처를 그리고 나면 호출되는 콜백
    /// </summary>
    public void OnFlagMaterialCallback()
    {
        // The emblem is looked up from targetGuildInfo, not from the emblem passed to
        // InitGuildFlagObject.
        GuildFlagInfo info = GuildFlagTable.GetGuildFlagInfo(targetGuildInfo.GuildEmblem.BaseIndex);

        // Only a name with a dot is handled. Its first segment plus "(Clone)", the name Unity
        // gives instantiated copies, finds the child particle system, for example "a.b" becomes
        // "a(Clone)".
        string[] splitPath = info.StaffFileName.Split(new char[] { '.' });
        string objectPathName = string.Empty;
        if (splitPath.Length > 1)
        {
            objectPathName = splitPath[0] + "(Clone)";

            UIParticleSystem uiParticleSystem = this.m_showWindowFlag.gameObject.transform.FindChild(objectPathName).GetComponent<UIParticleSystem>();
            uiParticleSystem.width = 2;
            uiParticleSystem.height = 2;
        }

        // Runs once per created flag: it moves the flag object 20% of the texture width left of
        // GuildMapAssetTexture1 on the last layer.
        if (this.m_isFlagPositionSet == false)
        {
            Vector3 changePosition = new Vector3(m_background[(int)LAYER.GROUP4].FindChild("GuildMapAssetTexture1").localPosition.x
                - m_background[(int)LAYER.GROUP4].FindChild("GuildMapAssetTexture1").GetComponent<UITexture>().width * 0.2f, this.m_guildFlagObject.transform.localPosition.y, this.m_guildFlagObject.transform.localPosition.z);

            this.m_guildFlagObject.transform.localPosition = changePosition;

            this.m_isFlagPositionSet = true;
        }
    }

    /// <summary>
    /// Uses the player's own guild emblem from the manager rather than the reply data.
    /// </summary>
    public void SetGuildFlagObject()
    {
        InitGuildFlagObject(Engine.Instance.GuildManager.myGuildInfo.GuildEmblem);
    }

    public void CloseGuildMapDialog()
    {
        Dispose();
    }

    /// <summary>
    /// Checks the battle window once at open; during the window it shows the "start ~ end" text,
    /// otherwise it hides the object.
    /// </summary>
    private void InitGuildBattleOpenTimeObj()
    {
        if (Engine.Instance.GuildManager != null)
        {
            if (Engine.Instance.GuildManager.OnGuildBattleTimeCheck())       // 시간 체크
            {
                m_guildBattleOpenTimeObj.SetActive(true);
                m_guildBattleOpenTimeLabel.text = Engine.Instance.GuildManager.GetGuildBattleStartTimeString() + " ~ " + Engine.Instance.GuildManager.GetGuildBattleEndTimeString();
            }
            else
            {
                m_guildBattleOpenTimeObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-checks every second and rewrites the label only when the active state actually changes.
    /// </summary>
    private IEnumerator OnGuildBattlePossibleTime()
    {
        while (m_notGuildBattleTime)
        {
            if (Engine.Instance.GuildManager != null)
            {
                var isTime = Engine.Instance.GuildManager.OnGuildBattleTimeCheck();       // 시간 체크
                if (m_guildBattleOpenTimeObj.activeSelf != isTime)
                {
                    m_guildBattleOpenTimeObj.SetActive(isTime);
                    m_guildBattleOpenTimeLabel.text = Engine.Instance.GuildManager.GetGuildBattleStartTimeString() + " ~ " + Engine.Instance.GuildManager.GetGuildBattleEndTimeString();
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
