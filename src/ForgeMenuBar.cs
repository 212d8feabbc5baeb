/*
 * Drives the row of forge menu buttons shown beside an item or rune being forged. A public SetData
 * overload stores the target, the open dialog type and a linker. The private SetData then rebuilds
 * the menu list, relabels and shows or hides buttons, sets event badges, and disables the button
 * of the dialog already open. m_menuList and m_menuItems are paired by index, so button i always
 * stands for m_menuList[i]. On a click, OnButtonClick maps the button back to its dialog type and
 * validates it through SetMenuState, which can post a notice. Only then does it run
 * ForgeMenuAction and notify the linker once.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;

//  강화/합성 메뉴 UI
public class ForgeMenuBar : MonoBehaviour {
    // 메뉴 버튼
    [SerializeField]
    private MenuItem[] m_menuItems;
    /// <summary>
    /// Inspector-assigned parts of one menu slot; the button, label and badge at index i all belong
    /// to m_menuList[i].
    /// </summary>
    [System.Serializable]
    public struct MenuItem {
        public UIButton button;	
        public UILabel label; 
        public EventBadge eventBadge;
    }

    /// <summary>
    /// Dialog currently open; it picks the item or rune menu set in AddButtons and marks which
    /// button is disabled.
    /// </summary>
    private ForgeMenuDialogType m_nowDialogType;
    /// <summary>
    /// Selects which target field the checks and actions read; each SetData overload overwrites
    /// only its own target, so the other field may still hold an earlier item.
    /// </summary>
    private bool m_isStackItem = false;

	private InventoryItem m_targetItem  = null;
    private StackInventoryItem   m_stackItem   = null; 
    /// <summary>
    /// Notified on the first successful menu click after SetData, then cleared so later clicks do
    /// not notify it again.
    /// </summary>
    private ForgeLinker m_linker          = null;

    // 버튼에 표시할 레이블들
    private string[] m_buttonLabelStr = { 
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Growth),//"성장",
											UIStringDatas.GetStringData(UIStringDatas.StringData.BuildUp),//"증강",
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.MagicChange),//"마법 변경",
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChange), //"옵션 변경",
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.OptionChange), //"옵션 변경",
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.ValueChange), //"수치 변경",
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.RuneMark),//"각인"
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.Synthetic),//"합성"
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.RuneUpgrade),//"룬 강화"
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.RuneCompose),//"룬 합성"
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.PetUpgrade)  , // 펫 강화
                                            UIStringDatas.GetStringData(UIStringDatas.StringData.PetEvolution)  // 펫 진화
                                        };
	/// <summary>
	/// Dialog types shown, in button order, rebuilt by AddButtons on every SetData.
	/// </summary>
	private List<ForgeMenuDialogType> m_menuList = new List<ForgeMenuDialogType>();

    //-----------------------------------------------------------------------
    public static bool IsInCategory(ForgeMenuDialogType thisCategory, ForgeMenuDialogType checkerCategory)
    {
        // True when every bit set in thisCategory is also set in checkerCategory: 0b0010 against
        // 0b0110 gives 0b0010 and passes, while 0b1010 against 0b0110 gives 0b0010 and fails. A
        // zero thisCategory always passes.
        return (thisCategory & checkerCategory) == thisCategory;
    }

    //-----------------------------------------------------------------------
    // 버튼 설정
    private void AddButtons()
	{
        // 표시할 메뉴 불러옴
		m_menuList.Clear();
		// Pets get their own menu set; checking m_isStackItem first keeps a target item left from
		// an earlier call from being read while a stack item is shown.
		if(!m_isStackItem && m_targetItem != null && m_targetItem.Info.Type == ItemType.Pet)
		{
			m_menuList.Add(ForgeMenuDialogType.PetUpgrade);
			m_menuList.Add(ForgeMenuDialogType.PetEvolution);		
			m_menuList.Add(ForgeMenuDialogType.ItemSocket);
		}
        else if (m_nowDialogType < ForgeMenuDialogType.RuneUpgrade)
        {
            m_menuList.Add(ForgeMenuDialogType.Upgrade);
            m_menuList.Add(ForgeMenuDialogType.LevelUp);
            // IsExistingItem picks between two option-changing pairs: ExistingOptionChange plus
            // ValueChange, or MagicChange plus OptionChange. It dereferences m_targetItem, so an
            // item target is required here.
            if (IsExistingItem())
            {
                m_menuList.Add(ForgeMenuDialogType.ExistingOptionChange);
                m_menuList.Add(ForgeMenuDialogType.ValueChange);
            }
            else
            {
                m_menuList.Add(ForgeMenuDialogType.MagicChange);
                m_menuList.Add(ForgeMenuDialogType.OptionChange);
            }
            m_menuList.Add(ForgeMenuDialogType.ItemSocket);
        }
        else
        {
            m_menuList.Add(ForgeMenuDialogType.RuneUpgrade);
            // Rune composing is offered only for seal stones, matched by either the stack item
            // type or its category.
            if (m_stackItem.Info.StackItemType == StackItemType.SealStone || m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone)
            {
                m_menuList.Add(ForgeMenuDialogType.RuneCompose);
            }
        }

        // 버튼 설정
        for (int i = 0; i < m_menuItems.Length; ++i) // 레이블 설정
        {
            // Slots beyond the list are hidden, and list entries beyond the slot count get no
            // button. The item branch fills five entries, the pet branch three and the rune branch
            // one or two.
            if (i >= m_menuList.Count)
            {
                m_menuItems[i].button.gameObject.SetActive(false);
            }
            else
            {
                m_menuItems[i].button.gameObject.SetActive(true);
                m_menuItems[i].label.text = m_buttonLabelStr[(int)m_menuList[i]];
            }
        }
	}

    //-----------------------------------------------------------------------
    // 강화/합성/옵션/밸류 확인
    private bool IsExistingItem(bool checkGuardianGrade = false)
    {
        // Without the flag: true for gear that is neither guardian nor heir equipment, or for any
        // grade other than X.
        if (!checkGuardianGrade)
        {
            return ((ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Gear) &&
                m_targetItem.Info.NativeCategory != ItemCategory.GuardianEquip &&
                m_targetItem.Info.NativeCategory != ItemCategory.HeirEquip) || m_targetItem.Info.Grade != GradeType.X);
        }
        else
        {
            // With the flag, grade X returns false; every other grade reaches the expression below
            // with Grade already not X, so its last term makes the result true.
            if (m_targetItem.Info.Grade == GradeType.X)
            {
                return false;
            }
            else
            {
                return ((ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Gear) &&
                        m_targetItem.Info.NativeCategory != ItemCategory.HeirEquip) || m_targetItem.Info.Grade != GradeType.X);
            }
        }
    }

	//------------------------------------------------------------------    
    // 데이터를 셋팅
    // 룬 강화/합성 데이터
    public void SetData(ForgeMenuDialogType type, StackInventoryItem targetItem, ForgeLinker linker)
    {
        // Stack overload for rune forging; m_targetItem is left as it was.
        m_nowDialogType = type;
        m_stackItem     = targetItem;
        m_isStackItem = true;
        m_linker        = linker;
        SetData();
    }

    //-------------------------------------------------------------------
    // 아이템 강화/합성 데이터
    public void SetData(ForgeMenuDialogType type, InventoryItem targetItem, ForgeLinker linker)
	{
        // Item overload; m_stackItem is left as it was, and SetEventType still reads it for its
        // seal-stone check.
        m_nowDialogType = type;
        m_targetItem    = targetItem;
        m_isStackItem = false;
        m_linker        = linker;
        SetData();
	}

    //-------------------------------------------------------------------
    private void SetData()
    {
        // AddButtons must run first, since SetEventBadges and the loop below both read the
        // m_menuList it rebuilds.
        AddButtons();
        SetEventBadges();

		// 비활성/활성화 시킬 버튼을 설정함
		for (int i = 0; i < m_menuItems.Length; ++i)
		{
			if (m_menuList.Count <= i)
			{
				break;
			}

			MenuItem nowItem = m_menuItems[i];
			// The open dialog's button is disabled and drawn with a light label; the rest get a
			// dark label and stay clickable. 0.93 is about 237/255, the ED in the noted hex.
			if (m_nowDialogType == m_menuList[i])
			{
				nowItem.label.color = new Color(0.93f, 0.93f, 0.93f);//FFEDEDED
                nowItem.button.isEnabled = false;
			}
			else
			{
				// HexToColor reads the value as RGBA, so 0x515151ff is an opaque dark grey.
				nowItem.label.color = NGUIMath.HexToColor(0x515151ff); //0x515151ff
                nowItem.button.isEnabled = true;
			}
		}
    }

    //-------------------------------------------------------------------
    // 좌측 상단메뉴중 하나가 클릭되었을 경우
    public void OnButtonClick(GameObject target)
    {
        for (int i = 0; i < m_menuItems.Length; ++i)
        {
            // Hidden slots have no list entry, so the search stops at the list's end.
            if (i >= m_menuList.Count) return;

            if (target == m_menuItems[i].button.gameObject)
            {
                // Clicking the tab that is already open is ignored, matching its disabled state.
                if (m_nowDialogType == m_menuList[i]) return;


                // The int goes through SetMenuState and is cast back to the enum inside the check
                // methods.
                int targetIndex = (int)m_menuList[i];

                // Passing true asks the checks to post a HUD notice explaining a refusal; on
                // refusal no action runs and the linker is kept.
                if (SetMenuState(targetIndex, true))
                {
                    ForgeMenuAction action = Assets.Script.Engine.Engine.Instance.ContentsLogicManager.Get<ForgeMenuAction>();

                    // Item targets are passed by ID, with ItemID.Invalid when none is set; stack
                    // targets are passed as the object itself.
                    if (!m_isStackItem)
                        action.Execute(m_menuList[i], m_targetItem != null ? m_targetItem.ID : ItemID.Invalid);
                    else
                        action.Execute(m_menuList[i], m_stackItem);

                    if (m_linker != null)
                    {
                        m_linker.OnForgeMenuClick();
                        m_linker = null;
                    }
                }
            }
        }
    }

    //-------------------------------------------------------------------
    private bool SetMenuState(int index, bool isOpenNoticeDialog)
    {
        // Routes to the check for whichever target kind the last SetData stored.
        return m_isStackItem ? CheckStackItem(index, isOpenNoticeDialog) : CheckIventoryItem(index, isOpenNoticeDialog);
    }

    //-------------------------------------------------------------------
    private bool CheckIventoryItem(int index, bool isOpenNoticeDialog)
    {
        // With no target, every menu is allowed.
        if (m_targetItem == null) return true;

        ForgeMenuDialogType type = (ForgeMenuDialogType)index;

        // && binds tighter than ||, so accessories are refused for every type except LevelUp,
        // while costumes are refused for every type including LevelUp. For example, a costume
        // asking for LevelUp fails the first term but matches the second.
        if (type != ForgeMenuDialogType.LevelUp && ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Accessory) ||
            ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Costume))
        {
            if(isOpenNoticeDialog) 
				Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotAccessoryNotice));
            return false;
        }
        else if (type == ForgeMenuDialogType.Upgrade)
        {
            if (!m_targetItem.Info.CanUpgrade)
            {
                if(isOpenNoticeDialog) 
				Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotUpgradeNotice));
                return false;
            }
            else if (m_targetItem.Level < 10)
            {
                Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetString(UIStringDatas.StringData.CanNotUpgradeLevelLimitNotice));
                return false;
            }
        }
        else if (type == ForgeMenuDialogType.LevelUp)
        {
            if (m_targetItem.Info.NativeCategory == ItemCategory.HeirEquip)
            {
                if(isOpenNoticeDialog) 
				Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotLevelUpNoticeForHeirEquip));
                return false;
            }
            else if (ItemMaxLevelHelper.GetMaxItemLevel(m_targetItem.Info.Grade) <= m_targetItem.Level)
            {
                if(isOpenNoticeDialog) 
				Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotLevelUpNotice2));
                return false;
            }
        }
        else if (type == ForgeMenuDialogType.OptionChange)
        {
            // Option change needs at least one dynamic option.
            if (m_targetItem.DynamicOptions.Length == 0 || ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Costume))
            {
                if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotOptionChangeNotice1));
                return false;
            }
        }
        else if (type == ForgeMenuDialogType.ValueChange)
        {
            // Grade D items cannot have values changed.
            if (m_targetItem.Info.Grade == GradeType.D || ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Costume))
            {
                if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotOptionChangeNotice1));
                return false;
            }
        }
        else if (type == ForgeMenuDialogType.ExistingOptionChange)
        {
            // Grade D items cannot have existing options changed.
            if (m_targetItem.Info.Grade == GradeType.D || ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Costume))
            {
                if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotOptionChangeNotice1));
                return false;
            }
        }
        else if (type == ForgeMenuDialogType.MagicChange)
        {
            // Magic change also needs at least one dynamic option.
            if (m_targetItem.DynamicOptions.Length == 0 || ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Costume))
            {
                if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotOptionChangeNotice1));
                return false;
            }
        }
        else if (type == ForgeMenuDialogType.ItemSocket)
        {
            // Sockets need a gear or pet item with a nonzero SocketCount; each of the two failures
            // posts its own notice.
            if (!ItemTypeHelper.IsInCategory(m_targetItem.Info.Category, ItemCategory.Gear) && m_targetItem.Info.Type != ItemType.Pet)
            {
                if (isOpenNoticeDialog)
                    Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotItemSocketNotice1));
                return false;
            }
            if (m_targetItem.Info.SocketCount == 0)
            {
                if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotItemSocketNotice2));
                return false;
            }
        }
		// 펫 진화
		else if(type == ForgeMenuDialogType.PetEvolution)
		{
			// Non-pet items are refused without a notice.
			if( ItemTypeHelper.IsInCategory( m_targetItem.Info.Category, ItemCategory.Pet ) == false)
				return false;	

			int maxExp = PetGradeTable.GetExp(m_targetItem.GetGradeKey().ItemGrade);
			int petExp = m_targetItem.Exp;	
			// Evolution needs full experience for the current grade: with a grade exp of 1000, 999
			// is refused and 1000 passes. A grade exp of 0 refuses evolution at any experience.
			if( petExp < maxExp || maxExp == 0)
			{
				if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.DoNotUpgradePetEvo));
				return false;
			}

		}
		// 펫 경험치 강화
		else if(type == ForgeMenuDialogType.PetUpgrade)
		{
			if( ItemTypeHelper.IsInCategory( m_targetItem.Info.Category, ItemCategory.Pet ) == false)
				return false;	

			int maxExp = PetGradeTable.GetExp(m_targetItem.GetGradeKey().ItemGrade);
			int petExp = m_targetItem.Exp;

			// The reverse of evolution: experience can be added only while below the grade exp, so
			// for any positive grade exp a pet qualifies for exactly one of the two.
			if(petExp >= maxExp)
			{
				if (isOpenNoticeDialog)
					Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.DoNotUpgradePetEXP));
				return false;
			}
		}

        // Types with no rule here, and rules that passed, allow the menu.
        return true;
    }

    //-------------------------------------------------------------------
    private bool CheckStackItem(int index, bool isOpenNoticeDialog)
    {
        // With no stack target, everything is allowed.
        if (m_stackItem == null) return true;

        // Rune upgrade is refused when UpgradeStackItemTableID is -1; every other type passes.
        if (index == (int)ForgeMenuDialogType.RuneUpgrade && m_stackItem.Info.UpgradeStackItemTableID == -1)
        {
            if (isOpenNoticeDialog)
				Assets.Script.Engine.Engine.Instance.UIContainer.HudScene.setNoticeLabel(1, UIStringDatas.GetStringData(UIStringDatas.StringData.CanNotUpgradeRuneNotice));
            return false;
        }

        return true;
    }

	//-------------------------------------------------------------------
	//이벤트, 뱃지 설정
	private void SetEventBadges()
	{
		// Badges follow the same index pairing as the buttons; slots beyond the list keep whatever
		// badge state they had.
		for (int i = 0; i < m_menuItems.Length; ++i)
		{
			//더 설정할 메뉴가 없음
			if (m_menuList.Count <= i)
			{
				break;
			}
			
			EventBadge eventBadge = m_menuItems[i].eventBadge;
			SetEventType(m_menuList[i], eventBadge);
		}
	}
	
	//-------------------------------------------------------------------
	private void SetEventType(ForgeMenuDialogType type, EventBadge eventBadge)
	{
		//기존에 설정된 것들 초기화

        SetActiveEventBadges(false, eventBadge);

        // [방어] 봉인석일 경우 전부 배지를 넣지않는다.
        if (m_stackItem != null && m_stackItem.Info.StackItemCategory == StackItemCategory.SealStone) return;

        // Seal-stone stack targets return above with the badge off. Upgrade sets its event only
        // when IsExistingItem(true) holds, that is, for grades other than X.
        if (type == ForgeMenuDialogType.Upgrade)
		{
			if (IsExistingItem(true))
			{
				eventBadge.serverEventType = new ServerEventType[] { ServerEventType.Item_Upgrade };
			}
		}
        else if (type == ForgeMenuDialogType.LevelUp)
		{	
			// LevelUp returns before the final activation, so its badge stays off.
			return;
		}
        else if (type == ForgeMenuDialogType.ExistingOptionChange)
		{
			// One badge can listen for several server events.
			eventBadge.serverEventType = new ServerEventType[] { ServerEventType.Select_Option_Change, ServerEventType.Group_Option_Change };
        }
        else if (type == ForgeMenuDialogType.OptionChange)
        {
            //이벤트 제거됨
        }
        else if (type == ForgeMenuDialogType.ValueChange)
        {
            eventBadge.serverEventType = new ServerEventType[] { ServerEventType.Item_Value_Change };
        }
        else if(type == ForgeMenuDialogType.ItemSocket)
        {
            eventBadge.serverEventType = new ServerEventType[] { 
                                                                ServerEventType.Rune_Remove, 
                                                                ServerEventType.Rune_Upgrade, 
                                                                ServerEventType.Rune_Change };
        }
        else if (type == ForgeMenuDialogType.RuneUpgrade)
        {
            eventBadge.serverEventType = new ServerEventType[] { ServerEventType.Rune_Upgrade };
        }
        else if (type == ForgeMenuDialogType.RuneCompose)
        {
            eventBadge.serverEventType = new ServerEventType[] { ServerEventType.Rune_Change };
        }
		// Every type that reaches this line has its badge turned back on, including types that set
		// no events here.
		SetActiveEventBadges(true, eventBadge);
	}

    /// <summary>
    /// Turns both the badge object and the EventBadge component on or off; a null badge is skipped.
    /// </summary>
    private void SetActiveEventBadges(bool val, EventBadge eventBadge)
    {
        if (eventBadge == null) return;
        eventBadge.m_eventBadge.SetActive(val);
        eventBadge.enabled = val;
    }
}
