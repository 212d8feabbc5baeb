/*
 * Runs the character slot selection screen. SetData fills per-slot name, level and dispatch lists
 * and selects a first slot. Each slot click then refreshes the labels and the start button and
 * runs a chain: fade out, refresh the info, fade in. Tween callbacks and a delayed Invoke link
 * those steps. Class and skill text is built once in Awake into m_classInfos, which uses the same
 * index as m_characterSlots. The start button either opens the creation dialog, whose name is sent
 * to the game server, or raises OnCharacterSelectConfirm. Escape opens a quit confirmation when
 * DialogManager.PopList returns true.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;

public class CharacterCreateScene : MonoBehaviour
{
    #region declaration

    /// <summary>
    /// Vertical offset in UI units added to the tooltip's computed Y position in ToolTipCreater.
    /// </summary>
    private const float ToolTipYPosFix = 70;

    [SerializeField]
    private CreateCharacterRenderer[] m_characterSlots = null;

    [SerializeField]
    private GameObject m_characterSlotContainer = null;

    public UIButton _startButton;

    public UILabel _TitleLabel;

    public UILabel m_startButtonLabel;

    public UILabel[] m_skillTitleLabels;//특성설명 Label 배열

    public UISprite[] m_skillSprites;//특성설명 Icon 배열

    public UILabel m_classNameLabel;//Title 직업이름

    public UILabel m_classNameEngLabel;// Title 직업이름 ENG

    public UILabel m_classDescLabel;//직업설명

    public UILabel m_classInformationLabel;//직업설명 부가설명

    public UILabel m_limitInfoLabel;

    public GameObject parentObject;

    public GameObject m_lockMageObject;

    public GameObject m_skillBackGroundObject;

    public CreateCharacterDialog m_createCharacterDialog;

    public HelpDialog m_helpDialog;

    public UIButton m_skillButton0;//특성 ToolTip Event

    public UIButton m_skillButton1;//특성 ToolTip Event

    public UIButton m_skillButton2;//특성 ToolTip Event

    public UIButton m_skillButton3;//특성 ToolTip Event

    public UILabel m_GuardianLabel;

    public UILabel m_NameLabel;

    public UIButton m_questButton;

    private HelpDialog m_help;

    private CreateCharacterDialog m_createCharacter;

    /// <summary>
    /// Last tooltip made by a skill press; DestroyTooltip closes it on release and does nothing
    /// while it is null.
    /// </summary>
    private TooltipRenderer m_toolTipRenderer;

    /// <summary>
    /// SetData sets this true when any slot's level reaches Max_Class_Level. SetCurrentClassIndex
    /// clears it when the character-select control value is 0, then passes it to
    /// OnCreateLimitState.
    /// </summary>
    private bool m_GuardianType;

    /// <summary>
    /// SetData fills this list and the two below in slot order, so index i of each describes slot
    /// i.
    /// </summary>
    private List<string> m_NamesList;

    private List<int> m_LevelList;

    #region isDispatchList
    private List<bool> m_isDispatchList;
    #endregion
    #region OnSelectParticle
    public GameObject[] m_SelectParticle;

    public GameObject m_StarParticle;
    #endregion

    private struct ClassInfo
    {
        public string Name;
        public string NameEng;
        public string Desc;
        public string Information;
        public SkillInfo[] Skills;
    }

    private struct SkillInfo
    {
        public string Name;
    	public string Desc;
    	public string IconName;
    }

    /// <summary>
    /// One entry per class, in the order Awake calls InitClassInfo. The list index is the slot
    /// index held in m_selectedIndex, so slot i always shows class i.
    /// </summary>
    List<ClassInfo> m_classInfos = new List<ClassInfo>();


	#endregion

    /// <summary>
    /// Index of the slot currently shown; it also indexes m_classInfos, m_isDispatchList and
    /// m_SelectParticle.
    /// </summary>
    private int m_selectedIndex = 0;
    private NormalDialog m_quitDialog;


	/// <summary>
	/// Raised with the selected index when the start button confirms a slot that can't be created,
	/// or with the new creature's class ID after a successful create.
	/// </summary>
	public event Action<int> OnCharacterSelectConfirm;
    public event Action<int> OnCharacterSelect;

    void Awake()
    {
        m_NamesList = new List<string>();
        m_LevelList = new List<int>();
        m_isDispatchList = new List<bool>();

        // A zero-length tween makes the info panel fully transparent at once; VisibleComplete
        // fades it in later.
        TweenAlpha.Begin(parentObject, 0, 0);
        _TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.HeroChoice);
        m_startButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameStart);

        m_limitInfoLabel.text = string.Empty;

        //시작 Disable
        _startButton.isEnabled = false;

        // The four DialogTable texts fill name, English name, description and extra information,
        // in that order. The three skill arrays match by position, so entry i of each describes
        // skill button i.
        InitClassInfo(
            DialogTable.Get(10101).Desc,//Warrior 001
            DialogTable.Get(10102).Desc, //Warrior 002
            DialogTable.Get(10103).Desc,//Warrior 003
            DialogTable.Get(10104).Desc,//Warrior 004
            new string[]
            { 
                UIStringDatas.GetStringData(UIStringDatas.StringData.WheelWind),//SKill Title
                UIStringDatas.GetStringData(UIStringDatas.StringData.Genocide),//SKill Title
                UIStringDatas.GetStringData(UIStringDatas.StringData.SpinAttack),//SKill Title
                UIStringDatas.GetStringData(UIStringDatas.StringData.DashAttack)
            },
            // SKill Desc String Data
            new int[] { 11101, 11102, 11103, 11104 },         
            // SKill Icon Data                            
            new string[] { "pc00_skill_0", "pc00_skill_1", "pc00_skill_2", "pc00_skill_3" });



        InitClassInfo(
            DialogTable.Get(20101).Desc,// Wizard 001
            DialogTable.Get(20102).Desc, //Wizard 002
            DialogTable.Get(20103).Desc,//Wizard 003
            DialogTable.Get(20104).Desc,//Wizard 004
            new string[] 
            { 
                UIStringDatas.GetStringData(UIStringDatas.StringData.ChainLightning),
                UIStringDatas.GetStringData(UIStringDatas.StringData.FireBurst),
                UIStringDatas.GetStringData(UIStringDatas.StringData.IceStorm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.BlackHole)
            },
            new int[] { 21101, 21102, 21103, 21104 },
            new string[] { "pc01_skill_0", "pc01_skill_1", "pc01_skill_2", "pc01_skill_3" });



        InitClassInfo(
            DialogTable.Get(30101).Desc, // Swordman 001
            DialogTable.Get(30102).Desc,//Swordman 002
             DialogTable.Get(30103).Desc,//Swordman 003
             DialogTable.Get(30104).Desc,//Swordman 004             
           new string[] 
            { 
                UIStringDatas.GetStringData(UIStringDatas.StringData.InfinitySword),
                UIStringDatas.GetStringData(UIStringDatas.StringData.TweenEdge),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Somersault),
                UIStringDatas.GetStringData(UIStringDatas.StringData.WindSlash) 
            },
            new int[] { 31101, 31102, 31103, 31104 },
            new string[] { "pc02_skill_0", "pc02_skill_1", "pc02_skill_2", "pc02_skill_3" });



        InitClassInfo(
            DialogTable.Get(40101).Desc, // Thief 001
            DialogTable.Get(40102).Desc,//Thief 002
             DialogTable.Get(40103).Desc,//Thief 003
             DialogTable.Get(40104).Desc,//Thief 004 
             new string[] 
            { 
                UIStringDatas.GetStringData(UIStringDatas.StringData.FuriousRush),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Stinger),
                UIStringDatas.GetStringData(UIStringDatas.StringData.ShoulderCheck),
                UIStringDatas.GetStringData(UIStringDatas.StringData.CrushGuard)
            },
            new int[] { 41101, 41102, 41103, 41104 },
            new string[] { "pc03_skill_0", "pc03_skill_1", "pc03_skill_2", "pc03_skill_3" });


        InitClassInfo(
            DialogTable.Get(50101).Desc, // Crossbowman 001
            DialogTable.Get(50102).Desc,//Crossbowman 002
             DialogTable.Get(50103).Desc,//Crossbowman 003
             DialogTable.Get(50104).Desc,//Crossbowman 004
              new string[] 
            { 
                UIStringDatas.GetStringData(UIStringDatas.StringData.BusterBeam),
                UIStringDatas.GetStringData(UIStringDatas.StringData.CrystalComet),
                UIStringDatas.GetStringData(UIStringDatas.StringData.MagicMissile),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Explosion)
            },
            new int[] { 51101, 51102, 51103, 51104 },
            new string[] { "pc04_skill_0", "pc04_skill_1", "pc04_skill_2", "pc04_skill_3" });


        InitClassInfo(
            DialogTable.Get(60101).Desc, // Assassin 001
            DialogTable.Get(60102).Desc,//Assassin 002
            DialogTable.Get(60103).Desc,//Assassin 003
            DialogTable.Get(60104).Desc, //Assassin 004
             new string[] 
            { 
                UIStringDatas.GetStringData(UIStringDatas.StringData.MadnessRave),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Tempest),
                UIStringDatas.GetStringData(UIStringDatas.StringData.DeadCleanDodge),
                UIStringDatas.GetStringData(UIStringDatas.StringData.CycloneEdge)
            },
            new int[] { 61101, 61102, 61103, 61104 },
            new string[] { "pc05_skill_0", "pc05_skill_1", "pc05_skill_2", "pc05_skill_3" });

        // A value of 0 hides the quest button; SetCurrentClassIndex reads the same value to clear
        // m_GuardianType.
        if(LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_CharacterSelect_Button).Value == 0)
        {
            m_questButton.gameObject.SetActive(false);    
        }
    }

    /// <summary>
    /// Builds one ClassInfo and appends it to m_classInfos, so the call order fixes the class
    /// index. skillNames sets the skill count, and skillDescs and skillIcons need at least as many
    /// entries. skillDescs holds DialogTable IDs that are resolved to text here.
    /// </summary>
    private void InitClassInfo(string name, string nameEng, string desc, string information, string[] skillNames, int[] skillDescs, string[] skillIcons)
    {
        ClassInfo classInfo = new ClassInfo();
        classInfo.Name = name;
        classInfo.NameEng = nameEng;
        classInfo.Desc = desc;
        classInfo.Information = information;

        List<SkillInfo> skillInfos = new List<SkillInfo>();
        for (int i = 0; i < skillNames.Length; ++i)
        {
            SkillInfo skillInfo = new SkillInfo();
            skillInfo.Name = skillNames[i];
            skillInfo.Desc = DialogTable.Get(skillDescs[i]).Desc;
            skillInfo.IconName = skillIcons[i];
            skillInfos.Add(skillInfo);
        }

        classInfo.Skills = skillInfos.ToArray();
        m_classInfos.Add(classInfo);
    }

    /// <summary>
    /// _levels and _name need at least as many entries as m_characterSlots. Each slot gets its
    /// name, level and dispatch flag, then a classID of -1 selects slot 0.
    /// </summary>
    public void SetData(int classID, int[] _levels, string[] _name)
    {
        for (int i = 0; i < m_characterSlots.Length; ++i)
        {
            m_NamesList.Add(_name[i]);
            m_LevelList.Add(_levels[i]);

            // One slot at or above the max class level turns m_GuardianType on for the whole
            // screen; nothing here turns it off.
            if (_levels[i] >= FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)
            {
                m_GuardianType = true;
            }

            bool isDispatching = false;

            if (Engine.Instance.DispatchManager != null)
            {
                // Entries are compared with the slot index i, so a list of {2} marks only slot 2
                // as dispatching.
                List<int> DispatchList = Engine.Instance.DispatchManager.GetDispatchCharList();

                for (int j = 0; j < DispatchList.Count; ++j)
                {
                    if (i == DispatchList[j])
                    {
                        isDispatching = true;
                        break;
                    }
                }
            }
            else
            {
                isDispatching = false;

            }
            m_isDispatchList.Add(isDispatching);
            m_characterSlots[i].SetData(i, _levels[i], _name[i], isDispatching);
        }
        //스킬과, 직업박스
        SetCurrentClassIndex(classID == -1 ? 0 : classID);
    }

    //Start Button
    public void OnStartButtonClick()
    {
        StartCoroutine(SceneChange());
    }

    IEnumerator SceneChange()
    {
        // The half-second wait comes before the check, so the slot read is the one selected when
        // the wait ends.
        yield return new WaitForSeconds(0.5f);
        // A slot whose CreatePossible is true opens the naming dialog and stops here; only other
        // slots reach the confirm event.
        if (m_characterSlots[m_selectedIndex].CreatePossible())
        {
            CreateCharacterDialog(m_selectedIndex);
            yield break;
        }
        if (OnCharacterSelectConfirm != null)
        {
            OnCharacterSelectConfirm(m_selectedIndex);
        }
    }

    /// <summary>
    /// Maps the pressed button to skill index 0 to 3; a target matching none of the four buttons
    /// falls back to index 0.
    /// </summary>
    public void OnSkillButtonPress(GameObject target)
    {
        //선택된 스킬 확인
        int skillButtonIndex = 0;
        if (target == m_skillButton0.gameObject)
        {
            skillButtonIndex = 0;
        }
        if (target == m_skillButton1.gameObject)
        {
            skillButtonIndex = 1;
        }
        if (target == m_skillButton2.gameObject)
        {
            skillButtonIndex = 2;
        }
        if (target == m_skillButton3.gameObject)
        {
            skillButtonIndex = 3;
        }

        ToolTipCreater(target, skillButtonIndex);
    }

    public void OnQuestButton(GameObject target)
    {
        if(target == m_questButton.gameObject)
        {
            QuestionInfoDialog();
        }
    }
    void QuestionInfoDialog()
    {
        HelpDialogDialog(HelpType.Help_hero, SubHelpType.Help_hero_1);
    }

    public void OnSkillButtonRelease(GameObject target)
    {
        DestroyTooltip();
    }

    /// <summary>
    /// Converts the button's world position to UIRoot coordinates. X is scaled by the UI camera's
    /// height/width ratio, then by half the manual width. Y is scaled by half the manual height,
    /// then ToolTipYPosFix is added. For example, a 1920x1080 camera, a 1280x720 root and a button
    /// at (0.5, -0.2) give x = 0.5 × 0.5625 × 640 = 180 and y = -0.2 × 360 + 70 = -2. The text is
    /// the selected class's skill description.
    /// </summary>
    void ToolTipCreater(GameObject target, int buttonIndex)
    {
        //버튼 눌려질때 그에 맞는 툴팁 필요 
        Vector3 _targetPos = target.transform.position;
        float _x = target.transform.position.x * ((float)UICameraSingleton.Camera.pixelHeight / (float)UICameraSingleton.Camera.pixelWidth);
        int _devision_x = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2;
        int _devision_y = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualHeight / 2;
        //UI 대화창 위치 : 버튼 위치와 툴팁창의 위치가 다름
        string _content = m_classInfos[m_selectedIndex].Skills[buttonIndex].Desc;
        m_toolTipRenderer = Engine.Instance.UIContainer.CreateTooltipRenderer(_content, (int)(_devision_x * _x), (int)(_devision_y * _targetPos.y + ToolTipYPosFix), true, false);
    }

    /// <summary>
    /// Levels up to Max_Class_Level show "LV." plus the level, with one color on both gradient
    /// ends. Higher levels show the guardian text plus the excess: with a max of 60, level 63 shows
    /// the guardian text followed by 3. An empty name shows the new character text in either
    /// branch.
    /// </summary>
    void OnCharacterStringChange(int index)
    {
        string tempClassString = null;

        // The test is level < max + 1, so a level exactly at the max takes this branch.
        if (m_LevelList[index] < FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value + 1)
        {
            if (m_NamesList[index] == string.Empty)
            {
                tempClassString = UIStringDatas.GetStringData(UIStringDatas.StringData.NewCharacterCreate);
            }
            else
            {
                tempClassString = "LV." + m_LevelList[index].ToString();
            }

            m_GuardianLabel.text = tempClassString;
            m_GuardianLabel.gradientTop = Util.HexStringToColor("CBB4A1FF");
            m_GuardianLabel.gradientBottom = Util.HexStringToColor("CBB4A1FF");
            m_NameLabel.text = m_NamesList[index];
        }
        else
        {
            if (m_NamesList[index] == string.Empty)
            {
                tempClassString = UIStringDatas.GetStringData(UIStringDatas.StringData.NewCharacterCreate);//"새캐릭터 생성";
            }
            else
            {
                tempClassString = UIStringDatas.GetStringData(UIStringDatas.StringData.GuardianLevelText) + (m_LevelList[index] - FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value).ToString();
            }
            m_GuardianLabel.text = tempClassString;
            m_GuardianLabel.gradientTop = Util.HexStringToColor("FFEABBFF");
            m_GuardianLabel.gradientBottom = Util.HexStringToColor("BD8745FF");
            m_NameLabel.text = m_NamesList[index];
        }
    }

    /// <summary>
    /// Only a false state changes anything: slots 3 to 5 get their creation limit set. A true
    /// state leaves them as they are.
    /// </summary>
    void OnCreateLimitState(bool state)
    {
        if (!state)
        {
            m_characterSlots[3].SetCreateLimitState(false);
            m_characterSlots[4].SetCreateLimitState(false);
            m_characterSlots[5].SetCreateLimitState(false);
        }
    }

    /// <summary>
    /// Three outcomes for the selected slot. If CreatePossible and CreateLimitPossible are both
    /// true, the start button is disabled and the creation condition is shown. A dispatching slot
    /// that can't be created stays disabled, with a finished or in-progress label. Otherwise the
    /// button is enabled and the limit text is cleared.
    /// </summary>
    void OnCreateSelectState()
    {
        if (m_characterSlots[m_selectedIndex].CreatePossible() &&
        m_characterSlots[m_selectedIndex].CreateLimitPossible())
        {
            _startButton.isEnabled = false;
            m_startButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CreateImpossible);//"만들 수 없어";
            m_limitInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NewCharacterCreateCondition);
        }
        else if (m_isDispatchList[m_selectedIndex] && !m_characterSlots[m_selectedIndex].CreatePossible())
        {
            _startButton.isEnabled = false;

            // DispatchManager was non-null when SetData flagged this slot as dispatching, because
            // that flag is only set when the manager exists.
            if (Engine.Instance.DispatchManager.CheckDispatchNewBad())
            {

                m_startButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchFinish);
            }
            else
            {
                m_startButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchProgress);
            }
        }
        else
        {
            _startButton.isEnabled = true;
            m_limitInfoLabel.text = string.Empty;
        }
    }

    private void DestroyTooltip()
    {
        if (m_toolTipRenderer == null)
        {
            return;
        }

        m_toolTipRenderer.OnButtonClick();
    }

    /// <summary>
    /// Re-clicking the selected slot only refreshes the level and name labels; a different slot
    /// also becomes selected and runs OnSelectClass.
    /// </summary>
    public void OnButtonClick(GameObject _target)
    {
        //Button State 설정
        for (int i = 0; i < m_characterSlots.Length; ++i)
        {
            if (m_characterSlots[i].gameObject == _target)
            {
                OnCharacterStringChange(i);
                if (m_selectedIndex != i)
                {
                    m_selectedIndex = i;
                    OnSelectClass(i);
                }
            }
        }
    }

    /// <summary>
    /// Raises OnCharacterSelect, sets the start label and button state, hides every particle, then
    /// fades parentObject out over 0.3s. NGUI calls VisibleComplete by its name string when that
    /// tween ends, so renaming that method breaks the chain. The skill background shows for any
    /// index except -1.
    /// </summary>
    private void OnSelectClass(int selectedIndex)
	{
        if (OnCharacterSelect != null)
        {
            OnCharacterSelect(selectedIndex);
        }

        // When CreatePossible is false the label reads game start, otherwise name creation;
        // OnCreateSelectState may then replace it.
        bool canReserve = !m_characterSlots[selectedIndex].CreatePossible();
        m_startButtonLabel.text = canReserve ? UIStringDatas.GetStringData(UIStringDatas.StringData.GameStart) : UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterNameCreate);
        OnCreateSelectState();
        for (int i = 0; i < m_SelectParticle.Length; ++i)
        {
            m_SelectParticle[i].SetActive(false);
        }
        m_StarParticle.SetActive(false);
		TweenAlpha tween = TweenAlpha.Begin (parentObject, 0.3f, 0.0f);
        tween.delay = 0;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "VisibleComplete";
        m_skillBackGroundObject.SetActive(selectedIndex != -1 ? true : false);
    }

    /// <summary>
    /// m_skillSprites sets the loop count, so m_skillTitleLabels and the class's Skills need at
    /// least that many entries.
    /// </summary>
    void SetCharacterInfoData()
	{
        ClassInfo classInfo = m_classInfos[m_selectedIndex];
        
        m_classNameLabel.text = classInfo.Name;
        m_classNameEngLabel.text = classInfo.NameEng;
        m_classDescLabel.text = classInfo.Desc;
        m_classInformationLabel.text = classInfo.Information;

        for (int i = 0; i < m_skillSprites.Length; ++i)
        {
            m_skillTitleLabels[i].text = classInfo.Skills[i].Name;         
            m_skillSprites[i].spriteName = classInfo.Skills[i].IconName;
        }

	}

    /// <summary>
    /// The slot whose toggle is on grows to 1.05 scale over 0.05s, and every other slot returns to
    /// 1.
    /// </summary>
    public void ToggleValueChange()
    {
        for (int i = 0; i < m_characterSlots.Length; i++)
        {
            if (m_characterSlots[i].GetToggleState())
            {
                TweenScale tween = TweenScale.Begin(m_characterSlots[i].gameObject, 0.05f, new Vector3(1.05f, 1.05f, 1.05f));
            }
            else
            {
                TweenScale tween = TweenScale.Begin(m_characterSlots[i].gameObject, 0.05f, new Vector3(1f, 1f, 1f));
            }
        }
    }

    /// <summary>
    /// Called from SetData for the first slot. Unlike OnSelectClass, it sets the toggle's
    /// startsActive and applies the guardian limit to slots 3 to 5. It doesn't raise
    /// OnCharacterSelect. It then starts the same fade chain.
    /// </summary>
    void SetCurrentClassIndex(int classIndex)
    {
        m_selectedIndex = classIndex;
        if (classIndex != -1)
        {
            UIToggle slot = m_characterSlots[classIndex].GetComponent<UIToggle>();
            slot.startsActive = true;
        }
        bool canReserve = !m_characterSlots[m_selectedIndex].CreatePossible();
        m_startButtonLabel.text = canReserve ? UIStringDatas.GetStringData(UIStringDatas.StringData.GameStart) : UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterNameCreate);
        OnCharacterStringChange(m_selectedIndex);

        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_CharacterSelect_Button).Value == 0)
        {
            m_GuardianType = false;
        }
        OnCreateLimitState(m_GuardianType);
        OnCreateSelectState();

        for (int i = 0; i < m_SelectParticle.Length; ++i)
        {
            m_SelectParticle[i].SetActive(false);
        }
        m_StarParticle.SetActive(false);
 
        TweenAlpha tween = TweenAlpha.Begin(parentObject, 0.3f, 0.0f);
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "VisibleComplete";
    }

    /// <summary>
    /// Fills the labels while the panel is transparent, then fades it in over 0.5s after a 4s
    /// delay. OnSelctParticle is invoked by name after the same 4s, so the particles appear as the
    /// fade begins.
    /// </summary>
    void VisibleComplete()
    {
        TweenAlpha tween = TweenAlpha.Begin(parentObject, 0.5f, 1.0f);
        SetCharacterInfoData();
        tween.delay = 4f;
        Invoke("OnSelctParticle", 4f);
    }

    /// <summary>
    /// The star particle follows whether the start button is enabled at the moment this runs.
    /// </summary>
    void OnSelctParticle()
    {
        if (m_selectedIndex != -1)
        {
            m_SelectParticle[m_selectedIndex].SetActive(true);
        }
        if (_startButton.isEnabled)
        {
            m_StarParticle.SetActive(true);
        }
        else
        {
            m_StarParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Only one dialog instance is made: while m_createCharacter exists, further calls are ignored
    /// and the first classID stays. The dialog passes the entered name back through
    /// SendCharacterData.
    /// </summary>
    public void CreateCharacterDialog(int classID)
    {
        if (m_createCharacter == null)
        {
            m_createCharacter = Instantiate<CreateCharacterDialog>(m_createCharacterDialog);
            m_createCharacter.transform.parent = transform;
            m_createCharacter.transform.localScale = Vector3.one;
            m_createCharacter.SetData(classID, this.SendCharacterData);
        }
    }

    /// <summary>
    /// Reuses one help dialog instance and sends the help type to it on every call.
    /// </summary>
    public void HelpDialogDialog(HelpType type, SubHelpType subType, Transform parent = null)
    {
        if (m_help == null)
        {
            m_help = Instantiate(m_helpDialog);
            m_help.transform.parent = transform;
            m_help.transform.localScale = Vector3.one;
        }
        m_help.SetData(type, subType, true);
    }

    /// <summary>
    /// Sends the request through a coroutine started on this component, with
    /// OnRecieveCreateCreatureConfirmPacket as the reply handler.
    /// </summary>
    private void SendCharacterData(int classID, string name)
    {
        CreateCreatureRequestPacket requestPacket = new CreateCreatureRequestPacket();
        requestPacket.ClassID = new ClassID(classID);
        requestPacket.CreatureName = name;

        var boomerang = new PacketBoomerangForGameServer<CreateCreatureRequestPacket, CreateCreatureConfirmPacket>(requestPacket);
        StartCoroutine(boomerang.Go(this, OnRecieveCreateCreatureConfirmPacket));
    }

    /// <summary>
    /// On success, the dialog fades out and the analytics event is logged. Player, gold and mail
    /// state are replaced from the reply, and the confirm event is raised with the new creature's
    /// class ID. On failure, an error notice shows the ErrorTable text for MessageIndex.
    /// </summary>
    private void OnRecieveCreateCreatureConfirmPacket(CreateCreatureConfirmPacket packet)
    {

        if (packet.IsSuccess)
        {
            m_createCharacter.fadeOutEffect(0.0f);

            SingletonMonoBehaviour<Assets.Script.AnalyticsSingleton>.Instance.SendLogEventWithType(Assets.Script.LogEventType.create_character);

            Engine.Instance.SetPlayerInfo(packet.CreatureInfo);
            Engine.Instance.InventoryManager.CurrentGold = packet.RemainGold;
            Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);

            OnCharacterSelectConfirm(packet.CreatureInfo.ClassID);
        }
        else
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Error),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), ErrorTable.Get(packet.MessageIndex));
        }
    }

    /// <summary>
    /// Each Escape press calls DialogManager.PopList first, and a quit confirmation is made only
    /// when it returns true. Its confirm closes the dialog and quits the application; its cancel
    /// only closes it.
    /// </summary>
    void Update()
    {
        if (!IsPressBackButton())
        {
            return;
        }

        bool isPopped = DialogManager.PopList();

        if (isPopped == true)
        {
            m_quitDialog = Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(
            0,
            UIStringDatas.GetStringData(UIStringDatas.StringData.GameEndBtn),
            UIStringDatas.GetStringData(UIStringDatas.StringData.EndText),
            UIStringDatas.GetStringData(UIStringDatas.StringData.GameEndNotice),
            this.OnQuitConfirmByBackButton,
            this.OnQuitCancelByBackButton,
            -1.0f, true);
        }

    }

    protected bool IsPressBackButton()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    /// <summary>
    /// Clears the field after destroying, so a second call does nothing.
    /// </summary>
    void CloseQuitDialog()
    {
        if (m_quitDialog != null)
        {
            Destroy(m_quitDialog.gameObject);
            m_quitDialog = null;
        }
    }

    void OnQuitConfirmByBackButton()
    {
        CloseQuitDialog();
        Application.Quit();
    }

    void OnQuitCancelByBackButton()
    {
        CloseQuitDialog();
    }
}
