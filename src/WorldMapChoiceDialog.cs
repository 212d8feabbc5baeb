/*
 * Dialog where the player picks one of the world map modes at a chosen level. Awake builds a level
 * toggle whose change callback re-enters SetData with the new level. SetData loads the map titles,
 * creates the top goods bar on its first call, stores the mode and level, and then redraws every
 * mode renderer. Clicking a mode button writes that mode, its category and the selected level into
 * WorldMapCategorySelector and then invokes CreateWorldMap. Buttons 1 to 3 first check an unlock
 * rule and show a notice naming the uncleared stage when it fails, and any unknown target closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

using Assets.Script.Engine;
using Assets.Script.Common;

public class WorldMapChoiceDialog : DialogComponent
{
    //상단 컴포넌트
    public TopGoodsBar m_topGoodsBarPrefab;
    /// <summary>
    /// Created on the first SetData call and reused afterwards, because SetData runs again on every
    /// level change.
    /// </summary>
    private TopGoodsBar m_topgoodsBar;

    public UITextureLoaderFromAssetBundle m_backGroundTexture;
    /// <summary>
    /// Indexes 0 to 3 are matched against the click target and map to NormalStage1 to NormalStage4
    /// in OnButtonClick.
    /// </summary>
    public UIButton[] m_buttons;
    /// <summary>
    /// Indexed by map type, so this must hold at least m_worldmapNamesLength entries.
    /// </summary>
    public WorldmapChoiceRenderer[] m_renderers;    

    //재미모드, 월드맵 표시 데이터
    string[] WorldMapChoiceTitles = new string[4];

    public Action OnClose;
    public Action<int> ShowShop;

    //맵 타입을 정하는 function pointer
    public Action<int> CreateWorldMap;

    //상위단계 열기
    [SerializeField]
    private WorldmapLevelSelectToggle m_worldmapLevelChoiceTogglePrefab;
    private WorldmapLevelSelectToggle m_worldMapLevelChoice;
    [SerializeField]
    private Vector3 m_levelChoicePrefabPosition;

    void Awake()
    {
        base.Awake();
        //게임 단계별 UI 셋팅
        m_worldMapLevelChoice = Instantiate(m_worldmapLevelChoiceTogglePrefab) as WorldmapLevelSelectToggle;
        m_worldMapLevelChoice.transform.parent = transform;
        m_worldMapLevelChoice.transform.localScale = Vector3.one;
        m_worldMapLevelChoice.transform.localPosition = m_levelChoicePrefabPosition;
        // The depth of five above this dialog's panel draws the toggle over it, and
        // LevelChangeFunction rebuilds the dialog whenever the selection changes.
        m_worldMapLevelChoice.SetData(transform.GetComponent<UIPanel>().depth + 5, 1, LevelChangeFunction);
        // Starts from the level of the map currently being shown.
        m_worldMapLevelChoice.SelectedToggleIndex = WorldMapCategorySelector.NowShowType.MapInfoKey.MapLevel;
        bool isGuardianEnable = Engine.Instance.PlayerInfo.Level.IsGuardianLevel();
        // Hidden unless the player is at guardian level, so the level cannot be changed and keeps
        // its initial value.
        m_worldMapLevelChoice.gameObject.SetActive(isGuardianEnable);

        m_downloadManagerLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DownloadManagerText);
    }


    
    //다이얼로그에 데이터를 넣는 부분입니다.
    public void SetData(int activeType, int level)
    {
        // Replaces the whole array on each call, so the four-element array created with the field
        // is discarded.
        WorldMapChoiceTitles = Engine.Instance.DataManager.GetMapNames();

        if (m_topgoodsBar == null)
        {
            m_topgoodsBar = Instantiate(m_topGoodsBarPrefab) as TopGoodsBar;
            m_topgoodsBar.transform.parent = transform;
            m_topgoodsBar.transform.localScale = Vector3.one;
            m_topgoodsBar.transform.localPosition = Vector3.zero;
            m_topgoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.WorldChoiceTitle), OnCloseDialog, ShowShop, null);

        }

        // Both the mode and the level must be stored before OnUIReflash, because the refresh reads
        // them.
        m_selectedMapType = activeType;
        m_worldMapLevelChoice.SelectedToggleIndex = level;
        OnUIReflash();
        m_backGroundTexture.SetTextureName("Worldmap_choiceBG");
    }

    public void OnUIReflash()
    {
        SetWorldMapChoiceRenderer();
    }

    private void SetWorldMapChoiceRenderer()
    {
        List<string> starStrList = new List<string>();

        // The loop is bounded by the data manager's name count, not by the renderer array's
        // length.
        for (int i = 0; i < Engine.Instance.DataManager.m_worldmapNamesLength; ++i)
        {
            var data = WorldMapCategorySelector.GetMapDisplayData((WorldMapDisplayType)i);
            
            starStrList.Add(MakeStarRewardData(data.MapDisplayType, m_worldMapLevelChoice.SelectedToggleIndex));
            // For example, with a category limit of 2 and a selected level of 3 the renderer is
            // hidden, but its data is still set.
            m_renderers[i].gameObject.SetActive(m_worldMapLevelChoice.SelectedToggleIndex <= data.CategoryLevelLimit);
            // Install ids are one-based, so map index 0 checks id 1.
            m_renderers[i].SetData(m_selectedMapType == i, WorldMapChoiceTitles[i], starStrList[i], m_worldMapLevelChoice.SelectedToggleIndex, InstallState.IsInstalled(i + 1));
        }
    }

    private string MakeStarRewardData(WorldMapDisplayType type, int level)
    {
        int structStarCnt;
        int normalStarCnt;

        MapTable.GetNormalStageTotalStarCount(type, level, out structStarCnt, out normalStarCnt);

        // For example, out values of 12 and 30 produce "12/30".
        string starStr = string.Format("{0}/{1}", structStarCnt, normalStarCnt);
        return starStr;
    }

    public void OnButtonClick(GameObject target)
    {
        //본스테이지
        if (target == m_buttons[0].gameObject)
        {
            // The main stage has no unlock check; it keeps the mode's current category and
            // replaces only the level.
            WorldMapCategorySelector.SetMapDisplayData(
                WorldMapDisplayType.NormalStage1,                
                 WorldMapCategorySelector.GetMapDisplayData(WorldMapDisplayType.NormalStage1).MapInfoKey.Category,
                m_worldMapLevelChoice.SelectedToggleIndex);  // 현재 Level Set

            if (CreateWorldMap != null)
            {
                CreateWorldMap(3);
            }
        }
        //무한
        else if (target == m_buttons[1].gameObject)
        {
            // 잠기지 않았으면 무한으로 생성
            bool trigger = MapTable.CheckGameModeUnLock(WorldMapDisplayType.NormalStage2);
            var engine = Engine.Instance;
            // A locked mode never reaches CreateWorldMap; the player only gets a notice.
            if(true == trigger)
            {
                WorldMapCategorySelector.SetMapDisplayData(
                    WorldMapDisplayType.NormalStage2,                    
                    WorldMapCategorySelector.GetMapDisplayData(WorldMapDisplayType.NormalStage2).MapInfoKey.Category,
                    m_worldMapLevelChoice.SelectedToggleIndex);  // 현재 Level Set

                if (CreateWorldMap != null) CreateWorldMap(3);
            }
            else
            {
                CreateNotEnoughDialog(WorldMapDisplayType.NormalStage2, engine);                
            }
        }
        //보너스stage1
        else if (target == m_buttons[2].gameObject)
        {
            // 보너스도 마찬가지로.
            bool trigger = MapTable.CheckGameModeUnLock(WorldMapDisplayType.NormalStage3);
            var engine = Engine.Instance;

            if(true == trigger)
            {
                WorldMapCategorySelector.SetMapDisplayData(
                    WorldMapDisplayType.NormalStage3,                   
                    WorldMapCategorySelector.GetMapDisplayData(WorldMapDisplayType.NormalStage3).MapInfoKey.Category, 
                    m_worldMapLevelChoice.SelectedToggleIndex);  // 현재 Level Set

                if (CreateWorldMap != null) CreateWorldMap(3);
            }
            else
            {
                CreateNotEnoughDialog(WorldMapDisplayType.NormalStage3, engine);                
            }

        }
        //이벤트
        else if (target == m_buttons[3].gameObject)
        {
            bool trigger = MapTable.CheckGameModeUnLock(WorldMapDisplayType.NormalStage4);
            var engine = Engine.Instance;

            if(true == trigger)
            {
                WorldMapCategorySelector.SetMapDisplayData(
                    WorldMapDisplayType.NormalStage4,                    
                    WorldMapCategorySelector.GetMapDisplayData(WorldMapDisplayType.NormalStage4).MapInfoKey.Category,
                    m_worldMapLevelChoice.SelectedToggleIndex);  // 현재 Level Set

                if (CreateWorldMap != null) CreateWorldMap(3);
            }
            else
            {
                CreateNotEnoughDialog(WorldMapDisplayType.NormalStage4, engine);                
            }
        }
        else
        {
            // Any target that is not one of the four mode buttons is treated as a close request.
            OnCloseDialog();
        }
    }

    private void CreateNotEnoughDialog(WorldMapDisplayType type, IEngine engine)
    {
        var mapType = (int)type;
        var data = WorldMapCategorySelector.GetMapDisplayData(type);
        // The level comes from the stored display data, not from the toggle, so the notice refers
        // to the last level applied to this mode.
        int levelIdx = data.MapInfoKey.MapLevel;
        // StartIndex is indexed by level, and the key it builds points at the first stage of that
        // level.
        int startIndex = data.StartIndex[levelIdx];
        MapInfoKey mapKey = new MapInfoKey(startIndex, data.MapInfoKey.MapLevel);
        string notClearStr = MapTable.GetNotClearStageString(mapKey);        
        // The title array is indexed by the enum value, so a mode's title sits at its
        // WorldMapDisplayType value here.
        string msg = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnougClearStage), WorldMapChoiceTitles[mapType], notClearStr);

        // A single-button notice that combines the mode title with the uncleared stage text.
        engine.UIContainer.CreateNoticeDialog(
            0,
            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
            msg);
    }


    //월드맵 스테이지 타입변경
    private int m_selectedMapType;

    private void LevelChangeFunction(int currentLevel)
    {
        Util.DevLog("변경된 레벨 : " + currentLevel);
        // SetData keeps the current mode and rebuilds the renderers for the new level.
        SetData(m_selectedMapType, currentLevel);
    }

    //닫기 기능
    private void OnCloseDialog()
    {
        // Closes the dialog through the base class's fade-out effect.
        fadeOutEffect();
    }


    [SerializeField]    private UILabel m_downloadManagerLabel;
    public void DivisionDownload()
    {
        var engine = Engine.Instance;
        // Passing OnUIReflash lets the renderers re-read install state after the download dialog
        // finishes.
        engine.UIContainer.CreateDivisionDownloadDialog(OnUIReflash);
    }
}
