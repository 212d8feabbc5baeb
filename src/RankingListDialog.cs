/*
 * Shows last week's rankings in a dialog with one tab per ranking board, a list of up to ten rank
 * rows, the player's own rank bar, and a 3D model of the selected ranker drawn by a camera moved
 * far from the scene. SetData fills the Total tab from data passed in. Other tabs are fetched from
 * the game server on first selection and then cached per tab in m_rankingInfos and
 * m_myRankingInfo. Selecting a row spawns that character's model and fills the right panel, where
 * the player can cheer, change a top-three speech message, use a buff or open the matching
 * dungeon. Awake builds the camera and hides scene lights and overlay containers; DisposeImplement
 * undoes these steps.
 */
using Assets.Script;
using Assets.Script.Common;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;
using System.Collections.Generic;

public class RankingListDialog : DialogComponent
{
    // 랭킹 정보
    readonly Dictionary<UIRankingType, MyRankingInfo> m_myRankingInfo = new Dictionary<UIRankingType, MyRankingInfo>();
    /// <summary>
    /// Ranker rows for each tab, stored only once per tab by GetCharacterDatasFromRankerInfos, and
    /// only when the list is not empty. OnClickTabButton uses this as a cache so it can skip the
    /// server request.
    /// </summary>
    readonly Dictionary<UIRankingType, CharacterData[]> m_rankingInfos = new Dictionary<UIRankingType, CharacterData[]>();

    // 랭커 표시용 카메라 오프셋
    readonly Vector3 OFFSET = new Vector3(2000, 2000, 2000);

    // 랭커 컴포넌트 프리펩
    public UIGrid m_grid;
    public UIScrollView m_scrollView;
    public TopGoodsBar m_topGoodsBarPrefeb;
    /// <summary>
    /// Ten pooled row instances made by CreateRankingRenderer, reused for every tab by SetRenedrer.
    /// </summary>
    readonly List<RankingRenderer> m_rankingRendererList = new List<RankingRenderer>();
    public RankingRenderer m_rankingRenderer;
    public TabContainer m_tabContainer;
    public GameObject m_showWindowCameraPrefab;
    public UIButton m_questionButton;
    [Header("3D캐릭터 뒷 배경")]
    public Material m_characterBackMaterial;

    [Header("좌측 내 순위 영역")]
    public RankingRenderer m_ownRankingBar;
    public GameObject m_scoreObject;

    [Header("우측 3D 캐릭터 영역")]
    public GameObject m_rankingMessageObject;
    public UILabel m_rankingMessageLabel;
    public UIInput m_rankingMessageInput;
    public GameObject m_supportInfoContainer;
    public UILabel m_characterName;
    public UILabel m_supportCountDescLabel;
    public UILabel m_supportCountLabel;
    public UILabel m_supportButtonLabel;
    public UILabel m_buffButtonLabel;
    public UIButton m_supportButton;
    public UIButton m_buffButton;
    public UIButton m_openDungeonButton;
    public UILabel m_openDungeonButtonLabel;
    public LevelBackground m_characterLevelBackground;
    public GameObject m_levelAnchor;

    private TopGoodsBar m_topGoodsBar;
    private string[] m_speechInfos;
    /// <summary>
    /// Last tab whose rows were actually shown, used by RankingRecieve to switch the toggles back
    /// when a fetched board comes back empty.
    /// </summary>
    private int m_prevTabIndex;
    private int m_tabIndex;

    // 카메라 컨트롤러
    private CameraMoveManager m_cameraMoveManager;

    // 카메라 오브젝트
    private GameObject m_showWindowCameraInstance;

    // 다른 UI 가리기용
    private CreatureMarkContainer m_cretureMarkContainer;
    private SpeechBubbleContainers m_speechBubbleContainer;

    // 캐릭터 오브젝트
    private CreatureScript m_character;
    private CharacterData m_selectedCharacterData;

    // 응원 가능 여부
    private bool m_isCanSupport;

    // 버프 사용 가능 여부
    private bool m_isCanActiveBuff;

    // 캐릭터 다이얼로그용
    private bool m_isShowInfo;

    // 타이틀 복구용
    private HUDScene m_hudScene;
    /// <summary>
    /// Local x of the level anchor as laid out in the prefab, saved in Awake so
    /// SetCharacterWindowData can recenter from a fixed base each time.
    /// </summary>
    private float m_levelAnchorPositionX;

    [SerializeField]
    private GameObject[] rankerBackGroundPrefabs;
    private GameObject rankerBackGroundObject;

    /// <summary>
    /// Rank of the selected character, read by SetBG. The default of 4 picks the shared background
    /// prefab at index 3.
    /// </summary>
    private int selectedRank = 4;

    /// <summary>
    /// Tab titles in the same order as UIRankingType, so a tab index also indexes this array for
    /// the open-dungeon button label.
    /// </summary>
    private readonly string[] m_rankingTitles = new string[] { UIStringDatas.GetStringData(UIStringDatas.StringData.UnitedRanking), UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueBattle), UIStringDatas.GetStringData(UIStringDatas.StringData.AbyssDungeon), UIStringDatas.GetStringData(UIStringDatas.StringData.FreeForAll) };
    /// <summary>
    /// 버프 사용 이벤트가 발생하면 mainMenu에서 검증 및 signal function 호출
    /// 랭킹과 버프 사용이 가능할 지를 콜백에 넘겨줌.
    /// </summary>
    public System.Action<int, bool, System.Action> OnUseBuffEvent;

    /// <summary>
    /// Creates the goods bar and the 3D camera here, before SetData runs, because SetData selects
    /// the first row and ShowWindowCreature needs m_showWindowCameraInstance to exist.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefeb);
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.LastWeekRanking), OnClickCloseButton, OnCreateShopDialog, null);
        }
        m_supportButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Support);
        m_buffButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingUseBuff);
        m_supportCountDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SupportCountDesc);

        if (m_levelAnchor != null)
        {
            m_levelAnchorPositionX = m_levelAnchor.transform.localPosition.x;
            m_characterLevelBackground.gameObject.SetActive(false);
        }
        // Also hides scene lights and the creature mark and speech bubble containers;
        // DisposeImplement restores all of them.
        Set3DCamera();
    }

    protected override void Start()
    {
        base.Start();

        // Kept so DisposeImplement can call SetVisibleUI(false) and OnConfirmSendSupport can
        // update the mail badge.
        m_hudScene = Engine.Instance.UIContainer.HudScene;

        if (m_hudScene != null)
        {
            m_hudScene.SetVisibleUI(true);
        }
    }
    /// <summary>
    /// Entry point for the Total tab. m_tabIndex must be set to Total before
    /// GetCharacterDatasFromRankerInfos runs, because that method caches the rows under the current
    /// tab index. The renderers must be created before SetRenedrer fills them.
    /// </summary>
    public void SetData(LastWeekTotalRankerInfo[] rankerInfoList, LastWeekTotalRankerInfo myRankInfo, string[] speechInfoList, bool enableCheer, bool enableActiveBuff, int ratio)
    {
        UIRankingType uiRankingType = UIRankingType.Total;

        m_prevTabIndex = (int)uiRankingType;
        m_tabIndex = (int)uiRankingType;

        m_isCanSupport = enableCheer;
        m_isCanActiveBuff = enableActiveBuff;

        // 말풍선
        m_speechInfos = speechInfoList;

        // Without this entry SetMyRankInfo below hides the player's own bar.
        if (myRankInfo.UserID != UserID.Invalid)
        {
            // 내 정보
            string spriteName = UIDefines.ClassIDToSpriteName(myRankInfo.ClassID.RawValue);
            m_myRankingInfo.Add(UIRankingType.Total, new MyRankingInfo(new CharacterData(myRankInfo, spriteName, 0, false), ratio));
        }

        var rankInfoList = GetCharacterDatasFromRankerInfos(rankerInfoList);
        
        SetMyRankInfo();
        CreateRankingRenderer();
        SetRenedrer(rankInfoList.ToArray());
        SetTabButton();
        SetRightBottomInfoState();

    }

    /// <summary>
    /// If assigning selectedTabbuttonIndex raises OnTabSelected, OnClickTabButton returns at once
    /// because m_tabIndex is already 0.
    /// </summary>
    private void SetTabButton()
    {
        var labels = m_rankingTitles;
        m_tabContainer.SetTabbuttonText(labels);

        m_tabContainer.OnTabSelected += OnClickTabButton;

        m_tabContainer.selectedTabbuttonIndex = 0;
    }

    /// <summary>
    /// Builds a fixed pool of ten inactive rows under the grid; SetRenedrer activates one row per
    /// entry.
    /// </summary>
    private void CreateRankingRenderer()
    {
        for (int i = 0; i < 10; i++)
        {
            var renderer = Instantiate(m_rankingRenderer);
            renderer.name = "RankingRenderer" + i;
            renderer.transform.parent = m_grid.transform;
            renderer.transform.localPosition = Vector3.zero;
            renderer.transform.localScale = Vector3.one;
            renderer.gameObject.SetActive(false);

            m_rankingRendererList.Add(renderer);
        }
    }

    /// <summary>
    /// Hides every pooled row so rows left over from a longer earlier list do not stay visible.
    /// </summary>
    private void ResetRendererState()
    {
        foreach (var iter in m_rankingRendererList)
        {
            iter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows one row per entry in the given order, all using the current tab's rank type. It then
    /// selects the first cached ranker of the current tab, which spawns that 3D model and
    /// highlights row 0.
    /// </summary>
    private void SetRenedrer(params CharacterData[] arrDatas)
    {
        ResetRendererState();

        SetMyRankInfo();

        for (int i = 0; i < arrDatas.Length; i++)
        {
            m_rankingRendererList[i].gameObject.SetActive(true);
            m_rankingRendererList[i].rankType = GetRankType(m_tabIndex);
            m_rankingRendererList[i].SetData(arrDatas[i], OnShowInfo, RankingRenderer.DisplayType.UnitedRanking, true);
            m_rankingRendererList[i].OnShowCharacter = OnShowCharacter;

            m_rankingRendererList[i].GetComponent<UIButton>().enabled = true;
        }
        if (m_rankingInfos.ContainsKey((UIRankingType)m_tabIndex))
        {
            var selectCharacter = m_rankingInfos[(UIRankingType)m_tabIndex][0];
            OnShowCharacter(selectCharacter, m_rankingRendererList[0]);
        }

        RefreshScrollView();
    }

    /// <summary>
    /// Refreshes the panel, rebuilds the grid layout, and then sets the drag amount to (0, 0) so
    /// the list starts from its first row.
    /// </summary>
    private void RefreshScrollView()
    {
        m_scrollView.panel.Refresh();
        m_scrollView.ResetPosition();
        m_grid.Reposition();
        m_scrollView.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Inactive rows are skipped, so only visible rows get their selection highlight turned on or
    /// off.
    /// </summary>
    private void SetSelectedRenderer(RankingRenderer targetRenderer)
    {
        for (int i = 0; i < m_rankingRendererList.Count; i++)
        {
            if (m_rankingRendererList[i].gameObject.activeSelf == false)
                continue;
            m_rankingRendererList[i].SelectedEffectObject.SetActive(targetRenderer == m_rankingRendererList[i]);
        }
    }
    /// <summary>
    /// The support area shows only on tab 0 (Total), and the open-dungeon button shows only on the
    /// other tabs. For tab 2, for example, the button label is RankingOpenDungeon formatted with
    /// m_rankingTitles[2].
    /// </summary>
    private void SetRightBottomInfoState()
    {
        m_supportInfoContainer.SetActive(m_tabIndex == 0);
        m_openDungeonButton.gameObject.SetActive(m_tabIndex != (int)UIRankingType.Total);
        if (m_openDungeonButton.gameObject.activeSelf)
        {
            m_openDungeonButtonLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RankingOpenDungeon), m_rankingTitles[m_tabIndex]);
        }
    }

    /// <summary>
    /// Hides the bar when the player has no m_myRankingInfo entry for the current tab.
    /// </summary>
    private void SetMyRankInfo()
    {
        // Rank 1 to 100 keeps the label that SetData wrote. Rank above 100 shows the stored ratio
        // formatted into RankingPercent, with 0 shown as 1; rank 250 with ratio 0, for example,
        // shows 1. Rank -1, or a point value of "-1", shows 100 and hides the score object.
        bool hasMyRank = m_myRankingInfo.ContainsKey((UIRankingType)m_tabIndex);
        m_ownRankingBar.gameObject.SetActive(hasMyRank);
        if (!hasMyRank)
            return;

        m_ownRankingBar.rankType = GetRankType(m_tabIndex);
        m_ownRankingBar.SetData(m_myRankingInfo[(UIRankingType)m_tabIndex].charData, null, RankingRenderer.DisplayType.UnitedRanking, true);

        var valid = true;

        var myRankInfo = m_myRankingInfo[(UIRankingType)m_tabIndex];
        if (myRankInfo.charData.Rangking > 100 || myRankInfo.charData.Rangking == -1)
        {
            int ratio;
            if (myRankInfo.charData.CharacterPoint == "-1" || myRankInfo.charData.Rangking == -1)
            {
                ratio = 100;
                valid = false;
            }
            else
            {
                ratio = (myRankInfo.ratio == 0) ? 1 : myRankInfo.ratio; // 최소 0% 라면 1%로 본다.
            }

            m_ownRankingBar.m_rankingLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RankingPercent), ratio);
        }
        m_scoreObject.SetActive(valid);
    }

    /// <summary>
    /// Selecting the tab already shown does nothing. A tab that is already cached is redrawn right
    /// away; otherwise a request is sent, and RankingRecieve draws the tab when the reply arrives.
    /// m_prevTabIndex moves only once rows are shown.
    /// </summary>
    private void OnClickTabButton(int index)
    {
        if (m_tabIndex == index)
            return;

        m_supportCountLabel.text = string.Empty;

        RefreshScrollView();

        m_tabIndex = index;

        if (m_rankingInfos.ContainsKey((UIRankingType)index))
        {
            m_prevTabIndex = index;
            SetRenedrer(m_rankingInfos[(UIRankingType)index]);
        }
        else
        {
            RankingRequest(GetRankType(index));
        }
        SetRightBottomInfoState();
    }

    /// <summary>
    /// Receives clicks from all right-panel buttons and the help button and dispatches on which
    /// GameObject was clicked.
    /// </summary>
    public void OnClickButton(GameObject target)
    {
        if (target == m_supportButton.gameObject)
        {
            OnClickSupportEvent();
        }
        else if (target == m_buffButton.gameObject)
        {
            if (OnUseBuffEvent != null)
            {
                // Passes the selected rank, the current buff flag and OnUseBuffSuccessEvent to the
                // handler; the handler is expected to call OnUseBuffSuccessEvent once the buff is
                // used.
                OnUseBuffEvent(m_selectedCharacterData.Rangking, m_isCanActiveBuff, OnUseBuffSuccessEvent);
            }
        }
        else if (target == m_questionButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Ranking);
        }
        else if (target == m_openDungeonButton.gameObject)
        {
            OpenDungeon();
        }
    }

    /// <summary>
    /// Maps a tab index to the server's RankType. Total, and any value not listed, maps to
    /// HALL_OF_FAME.
    /// </summary>
    private RankType GetRankType(int rankIndex)
    {
        switch (rankIndex)
        {
            case (int)UIRankingType.LeagueBattle:
                return RankType.LEAGUE_BATTLE;
            case (int)UIRankingType.FreeForAll:
                return RankType.FREE_FOR_ALL;
            case (int)UIRankingType.AbyssDungeon:
                return RankType.DEFENCE_MODE;
            default:
                return RankType.HALL_OF_FAME;
        }
    }

    /// <summary>
    /// Row info callback: asks for the character with isShowInfo true, so the reply opens a
    /// character info dialog instead of replacing the 3D model.
    /// </summary>
    private void OnShowInfo(UserID id, ClassID classID)
    {
        RequestCharacterInfo(id, classID, true);
    }

    /// <summary>
    /// Clicking the row that is already selected does nothing. selectedRank is set before the model
    /// is spawned because ShowWindowCreature picks the background from it. The player's own
    /// character counts as "mine" only when both user and class match, and it uses local player
    /// info with no server call.
    /// </summary>
    private void OnShowCharacter(CharacterData data, RankingRenderer targetRenderer)
    {
        if (m_selectedCharacterData == data)
            return;

        m_selectedCharacterData = data;
        bool isMy = (m_selectedCharacterData.UserId == Engine.Instance.UserID && m_selectedCharacterData.ClassID.RawValue == Engine.Instance.Player.ClassID);    // 내꺼인지 판단

        selectedRank = data.Rangking;

        // 다른 유저에 대한 정보만 서버에 요청하도록 변경
        if (isMy)
        {
            ShowWindowCreature(Engine.Instance.PlayerInfo, true);
        }
        else
        {
            RequestCharacterInfo(data.UserId, data.ClassID, false);
        }
        SetSelectedRenderer(targetRenderer);

    }

    private void OnClickCloseButton()
    {
        fadeOutEffect();
    }

    /// <summary>
    /// Asks the server for the given board; RankingRecieve runs when the confirm packet arrives.
    /// </summary>
    private void RankingRequest(RankType rankType)
    {
        LastWeekRankRequestPacket packet = new LastWeekRankRequestPacket();
        packet.RankType = rankType;

        PacketBoomerangForGameServer<LastWeekRankRequestPacket, LastWeekRankConfirmPacket> boomerang = new PacketBoomerangForGameServer<LastWeekRankRequestPacket, LastWeekRankConfirmPacket>(packet);

        StartCoroutine(boomerang.Go(this, RankingRecieve));
    }

    /// <summary>
    /// Own-rank and row data are stored under m_tabIndex as it stands when the reply arrives. An
    /// empty board shows a notice and switches the toggles back to m_prevTabIndex. Any failure
    /// result closes the whole dialog.
    /// </summary>
    private void RankingRecieve(LastWeekRankConfirmPacket packet)
    {
        if (packet.Result == LastWeekRankConfirmPacket.ResultType.Success)
        {
            if (packet.MyRankInfo.UserID != UserID.Invalid)
            {
                // 내 랭킹
                string spriteName = UIDefines.ClassIDToSpriteName(packet.MyRankInfo.ClassID.RawValue);

                if (!m_myRankingInfo.ContainsKey((UIRankingType)m_tabIndex))
                    m_myRankingInfo.Add((UIRankingType)m_tabIndex, new MyRankingInfo(new CharacterData(packet.MyRankInfo, spriteName, 0, false), packet.Ratio));
                else
                    m_myRankingInfo[(UIRankingType)m_tabIndex] = new MyRankingInfo(new CharacterData(packet.MyRankInfo, spriteName, 0, false), packet.Ratio);
            }
            
            var rankInfoList = GetCharacterDatasFromRankerInfos(packet.RankerInfoList);
            if (rankInfoList.Count > 0)
            {
                m_prevTabIndex = m_tabIndex;
                SetRenedrer(rankInfoList.ToArray());
                SetMyRankInfo();
            }
            else
            {
                Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.RankingTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.NoRankingNotice));

                RefreshScrollView();
                m_tabContainer.OnToggleChanged(m_tabContainer.tabbuttons[m_prevTabIndex].gameObject);
                m_tabContainer.tabbuttons[m_prevTabIndex].toggle.value = true;
                m_tabContainer.tabbuttons[m_tabIndex].toggle.value = false;
            }
        }
        else
        {
            fadeOutEffect();
        }
    }

    /// <summary>
    /// Converts server entries into rows and passes each entry's position in the list to
    /// CharacterData. A row is marked as mine only when both user and class match the local player.
    /// The list is cached under the current tab only if it is not empty and the tab has no entry
    /// yet.
    /// </summary>
    private List<CharacterData> GetCharacterDatasFromRankerInfos(params LastWeekTotalRankerInfo[] infos)
    {
        List<CharacterData> resultInfos = new List<CharacterData>();
        for (int i = 0; i < infos.Length; i++)
        {
            LastWeekTotalRankerInfo info = infos[i];
            string spriteName = UIDefines.ClassIDToSpriteName(info.ClassID.RawValue);

            bool isMine = infos[i].UserID == Engine.Instance.UserID && infos[i].ClassID.RawValue == Engine.Instance.Player.ClassID;
            CharacterData characterData = new CharacterData(info, spriteName, i, isMine);

            resultInfos.Add(characterData);
        }

        if (resultInfos.Count > 0)
        {
            if (!m_rankingInfos.ContainsKey((UIRankingType)m_tabIndex))
                m_rankingInfos.Add((UIRankingType)m_tabIndex, resultInfos.ToArray());
        }

        return resultInfos;
    }

    /// <summary>
    /// Builds the separate camera that shows the ranker model and hides the scene lights and
    /// overlay containers while the dialog is open.
    /// </summary>
    private void Set3DCamera()
    {
        Util.HideSceneLights();

        // 카메라가 벗어나는 부분 처리
        m_cretureMarkContainer = Engine.Instance.UIContainer.GetCretureMarkContainer();
        m_cretureMarkContainer.SetContainerVisibleMode(false);
        m_speechBubbleContainer = Engine.Instance.UIContainer.GetSpeechBubbleContainers();
        m_speechBubbleContainer.SetContainerVisibleMode(false);

        m_showWindowCameraInstance = Instantiate(m_showWindowCameraPrefab);

        ShowWindowScript showWindowScript = m_showWindowCameraInstance.GetComponent<ShowWindowScript>();
        if (showWindowScript != null)
        {
            // Shifts the camera instance by OFFSET on every axis. The model and background are
            // placed from this camera's viewport, so they are shifted along with it.
            showWindowScript.transform.position += OFFSET;
            showWindowScript.SetBackgroundMaterial(m_characterBackMaterial);
        }

        Camera showWindowCamera = m_showWindowCameraInstance.GetComponent<Camera>();
        Util.SetShowWindowCameraClearFlag(showWindowCamera);

        Vector3 defaultPos = Util.Viewport16x9ToCurrent(showWindowCamera, new Vector3(0.085f, 0.003f, -0.3f));

        // Limits camera input to the left 40% of the screen width at full height.
        Rect orthoRect = new Rect(0f, 0f, Screen.width * 0.4f, Screen.height);

        m_cameraMoveManager = new CameraMoveManager(showWindowCamera,
                                                    defaultPos, false, orthoRect,
                                                    new CameraMoveManager.InitValue(-20f, 35f, 30f, -3f), // dirX, dirY, currZoom, max,
                                                    new CameraMoveManager.InitValue(5f, 12f, 3f, 10f, 12f), // spd, up, right, override up, right
                                                    new CameraMoveManager.InitValue(5f, 50f, 5f, 10f, 10f), // rotSpd, up, down, zoomSpd, inOutSpd
                                                    true);

    }

    /// <summary>
    /// Replaces any previous model. The character sits at viewport point (0.79, 0.15) at depth 17,
    /// and its background sits one unit deeper at (0.79, 0.5), so the background is drawn behind
    /// it.
    /// </summary>
    private void ShowWindowCreature(CreatureInfo info, bool isMySelf = false)
    {
        if (m_character != null)
        {
            m_character.DestroyNow(true);
        }

        var camera = m_showWindowCameraInstance.GetComponent<Camera>();
        Vector3 pos = camera.ViewportToWorldPoint(new Vector3(0.79f, 0.15f, 17)); // 좌 - 캐릭터

        SetBG(camera.ViewportToWorldPoint(new Vector3(0.79f, 0.5f, 18)), selectedRank);

        // Facing angles indexed by Engine.Instance.PCClassID, so that value must be from 0 to 5.
        float[] angles = {
            176.38f,
            -168.7f,
            162.9f,
            176.38f,
            -168.7f,
            162.9f
        };

        // 캐릭터 생성
        m_character = Engine.CreateShowWindowCreature(info, pos, Quaternion.Euler(0, angles[Engine.Instance.PCClassID], 0), isMySelf);

        m_character.Acting(new string[] { "rank_stand_start", "rank_stand" });
        m_character.ForceNextState(true);

        // The camera controller targets the new model, and the right panel is then filled for
        // m_selectedCharacterData.
        m_cameraMoveManager.SetTarget(m_character, m_character.ClassID);

        SetCharacterWindowData();
    }

    /// <summary>
    /// Destroys the previous background before making a new one. Ranks 1 to 3 use prefabs 0 to 2;
    /// any other rank uses prefab 3. Rank 2, for example, uses index 1, and rank 7 uses index 3.
    /// </summary>
    private void SetBG(Vector3 position, int rank)
    {
        if (rankerBackGroundObject)
            Destroy(rankerBackGroundObject);
        GameObject backGround;
        if (rank <= 3)
            backGround = rankerBackGroundPrefabs[rank - 1];
        else
            backGround = rankerBackGroundPrefabs[3];

        rankerBackGroundObject = (GameObject)Instantiate(backGround, position, backGround.transform.rotation);
    }
    /// <summary>
    /// m_isShowInfo carries the flag to OnConfirmShowCreatureInfo, which reads whatever value the
    /// latest call stored.
    /// </summary>
    public void RequestCharacterInfo(UserID id, ClassID classsid, bool isShowInfo)
    {
        m_isShowInfo = isShowInfo;

        UserCreatureInfoRequestPacket packet = new UserCreatureInfoRequestPacket(id);
        packet.ClassID = classsid;

        PacketBoomerangForGameServer<UserCreatureInfoRequestPacket, UserCreatureInfoConfirmPacket> boomerang = new PacketBoomerangForGameServer<UserCreatureInfoRequestPacket, UserCreatureInfoConfirmPacket>(packet);

        StartCoroutine(boomerang.Go(this, OnConfirmShowCreatureInfo));
    }

    /// <summary>
    /// A failed reply is ignored, so the previous model and panel stay as they were.
    /// </summary>
    private void OnConfirmShowCreatureInfo(UserCreatureInfoConfirmPacket packet)
    {
        if (!packet.Success)
            return;

        if (m_isShowInfo)
        {
            Engine.Instance.UIContainer.CreateCharacterInfoDialog(packet.CreatureInfo, packet.CreatureRankingInfo, packet.CreatureInfo.GuildName, SetVisible3DCharacter);
        }
        else
        {
            ShowWindowCreature(packet.CreatureInfo);
        }
    }

    /// <summary>
    /// Callback from the character info dialog. On true it hides the lights and overlays again, and
    /// the camera is switched on or off only when a model exists.
    /// </summary>
    private void SetVisible3DCharacter(bool val)
    {
        if (val)
        {
            Util.HideSceneLights();
            m_cretureMarkContainer.SetContainerVisibleMode(false);
            m_speechBubbleContainer.SetContainerVisibleMode(false);
        }

        if (m_character != null)
            m_showWindowCameraInstance.SetActive(val);
    }

    /// <summary>
    /// isAvailableChange is true only for the top three on the Total tab. It controls the speech
    /// message, and together with ownership it controls the buff button. The support and buff
    /// buttons are never shown at the same time.
    /// </summary>
    private void SetCharacterWindowData()
    {
        if (m_selectedCharacterData == null)
            return;

        bool isAvailableChange = m_tabIndex == (int)UIRankingType.Total && m_selectedCharacterData.Rangking < 4;
        bool isMyData = (m_selectedCharacterData.UserId == Engine.Instance.UserID && m_selectedCharacterData.ClassID.RawValue == Engine.Instance.Player.ClassID);    // 내꺼인지 판단

        m_characterName.text = m_selectedCharacterData.m_creatureName;

        m_characterLevelBackground.gameObject.SetActive(true);
        m_characterLevelBackground.SetData(m_selectedCharacterData.m_level);

        // Centers the level badge and name: with a badge size of 40 and a name width of 100, the
        // offset is 170 and the anchor moves 85 left of its saved x.
        float offset = m_characterLevelBackground.GetSize() + m_characterName.printedSize.x + 30f;
        m_levelAnchor.transform.localPosition = new Vector3(m_levelAnchorPositionX - offset * 0.5f, m_levelAnchor.transform.localPosition.y, m_levelAnchor.transform.localPosition.z);

        m_supportCountLabel.text = m_selectedCharacterData.CheerCount.ToString();
        m_supportButton.isEnabled = m_isCanSupport && !isMyData;

        m_buffButton.gameObject.SetActive(isMyData && isAvailableChange);
        m_supportButton.gameObject.SetActive(!m_buffButton.gameObject.activeSelf);

        m_rankingMessageObject.SetActive(isAvailableChange);

        if (isAvailableChange == false)
            return;

        // Speech entries are stored by rank, so rank 1 reads index 0. An empty entry falls back to
        // the default comment.
        m_rankingMessageLabel.text = m_speechInfos[m_selectedCharacterData.Rangking - 1];

        if (string.IsNullOrEmpty(m_rankingMessageLabel.text))
        {
            m_rankingMessageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingDefaultComment);
        }

        // Only the player's own top-three character gets a clickable input for editing the
        // message.
        m_rankingMessageInput.GetComponent<BoxCollider>().enabled = isMyData;

        if (isMyData == false)
            return;

        if (string.IsNullOrEmpty(m_rankingMessageLabel.text) == true)
        {
            m_rankingMessageInput.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessMessageDefault);
        }
    }

    /// <summary>
    /// Sends the text currently in the input; the server reply gives the rank slot to update.
    /// </summary>
    public void OnSubmitChanageSpeech()
    {
        HallOfFameSpeechBubbleRequestPacket packet = new HallOfFameSpeechBubbleRequestPacket { Message = m_rankingMessageInput.label.text };

        PacketBoomerangForGameServer<HallOfFameSpeechBubbleRequestPacket, HallOfFameSpeechBubbleConfirmPacket> boomerang = new PacketBoomerangForGameServer<HallOfFameSpeechBubbleRequestPacket, HallOfFameSpeechBubbleConfirmPacket>(packet);

        StartCoroutine(boomerang.Go(this, OnConfirmChangeSpeech));
    }

    private void OnConfirmChangeSpeech(HallOfFameSpeechBubbleConfirmPacket packet)
    {
        if (packet.Result != HallOfFameSpeechBubbleConfirmPacket.ResultType.Success)
            return;

        // Stores the new text in the local speech list, so selecting this ranker again shows it
        // without a refetch.
        m_speechInfos[packet.Rank - 1] = m_rankingMessageInput.label.text;
        Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.RankingTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.RankingChangeMessageNotice1));
    }

    /// <summary>
    /// Compares user ID only, so none of the player's own characters can be cheered, whatever their
    /// class.
    /// </summary>
    private void OnClickSupportEvent()
    {
        if (m_selectedCharacterData.UserId == Engine.Instance.UserID)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.RankingTitle), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessSupportMine));
        }
        else
        {
            RequestHallOfFameCheer();
        }
    }

    private void RequestHallOfFameCheer()
    {
        HallOfFameCheerRequestPacket packet = new HallOfFameCheerRequestPacket { UserID = m_selectedCharacterData.UserId, ClassID = m_selectedCharacterData.ClassID };

        PacketBoomerangForGameServer<HallOfFameCheerRequestPacket, HallOfFameCheerConfirmPacket> boomerang = new PacketBoomerangForGameServer<HallOfFameCheerRequestPacket, HallOfFameCheerConfirmPacket>(packet);

        StartCoroutine(boomerang.Go(this, OnConfirmSendSupport));
    }

    /// <summary>
    /// On success, updates the cached count and disables cheering for the rest of this dialog. It
    /// then refreshes the mailbox and updates the new-mail badge on the village HUD, or on the
    /// camp-fire HUD for any other HUD type.
    /// </summary>
    private void OnConfirmSendSupport(HallOfFameCheerConfirmPacket packet)
    {
        if (packet.Result != HallOfFameCheerConfirmPacket.ResultType.Success)
            return;

        m_selectedCharacterData.CheerCount = packet.CheerCount;

        m_supportCountLabel.text = packet.CheerCount.ToString();
        m_isCanSupport = false;
        m_supportButton.isEnabled = false;


        // 응원 성공 메일 처리.
        Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);  // 가상화 저장소 새로 고침
        Engine.Instance.UIContainer.CreateRewardNotice(new RewardInfo(RewardType.RewardMailBox, 1));

        if (m_hudScene is VillageHUDScene)
        {
            m_hudScene.GetComponent<VillageHUDScene>().SetNewMailCount();
        }
        else
        {
            m_hudScene.GetComponent<CampFireHUDScene>().SetMailNewBadge();
        }
    }

    /// <summary>
    /// 버프 사용시 플래그 처리.
    /// </summary>
    private void OnUseBuffSuccessEvent()
    {
        m_isCanActiveBuff = false;
    }

    /// <summary>
    /// 현재 배당되어 있는 랭킹보드로 입장한다.
    /// </summary>
    private void OpenDungeon()
    {
        // The Total tab has no dungeon. On the other tabs, nothing happens if MapTable says that
        // mode cannot be opened yet.
        if (m_tabIndex == (int)UIRankingType.Total)
            return;

        SelectDungeonAction selectDungeonAction = Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();

        switch (m_tabIndex)
        {
            case (int)UIRankingType.LeagueBattle:

                if (MapTable.IsCanOpenDungeon(CombatType.PvPLeague, MapType.Normal))
                {
                    OpenGameModeDialog();
                    selectDungeonAction.OnPvpLeage();
                }
                break;
            case (int)UIRankingType.AbyssDungeon:

                if (MapTable.IsCanOpenDungeon(CombatType.Defence, MapType.Normal))
                {

                    OpenGameModeDialog();
                    selectDungeonAction.OnAbyss();
                }
                break;
            case (int)UIRankingType.FreeForAll:

                if (MapTable.IsCanOpenDungeon(CombatType.FreeForAll, MapType.Normal))
                {

                    OpenGameModeDialog();
                    selectDungeonAction.OnFreeForAll();
                }
                break;
        }
    }

    /// <summary>
    /// Opens the game mode dialog, with the shop callback passed on, and closes this dialog.
    /// </summary>
    void OpenGameModeDialog()
    {
        Engine.Instance.UIContainer.CreateGameModeDialog(OnCreateShopDialog);
        fadeOutEffect();
    }

    /// <summary>
    /// Passes the index straight to the shop dialog; it is used by the goods bar and by the game
    /// mode dialog.
    /// </summary>
    void OnCreateShopDialog(int index)
    {
        Engine.Instance.UIContainer.CreateShopDialog(index);
    }

    /// <summary>
    /// Undoes everything Awake and Start changed: it removes the model, background and camera,
    /// shows the overlay containers and scene lights again, and turns off the HUD UI flag set in
    /// Start.
    /// </summary>
    protected override void DisposeImplement()
    {
        if (rankerBackGroundObject)
            Destroy(rankerBackGroundObject);
        if (m_character != null)
            m_character.DestroyNow(true);

        Destroy(m_showWindowCameraInstance);

        m_cretureMarkContainer.SetContainerVisibleMode(true);
        m_speechBubbleContainer.SetContainerVisibleMode(true);

        if (m_hudScene != null)
        {
            m_hudScene.SetVisibleUI(false);
        }
        Util.RestoreSceneLights();

        base.DisposeImplement();
    }

    /// <summary>
    /// Tab order; each value matches a tab button index and a m_rankingTitles entry.
    /// </summary>
    private enum UIRankingType
    {
        Total,
        LeagueBattle,
        AbyssDungeon,
        FreeForAll
    }

    /// <summary>
    /// Pairs the player's own row with the ratio that SetMyRankInfo shows for ranks above 100.
    /// </summary>
    public struct MyRankingInfo
    {
        public CharacterData charData;
        public int ratio;

        public MyRankingInfo(CharacterData _charData, int _ratio)
        {
            charData = _charData;
            ratio = _ratio;
        }
    }
}
