/*
 * Shows the details of one item before it is moved between inventory and storage. It fills labels,
 * an experience bar, socket slots and an option tab strip, then places the panel and its arrow. A
 * caller picks one of two SetData overloads: the InventoryItem one handles gear, pets and
 * accessories, and the StackInventoryItem one handles stackable items and hides most gear widgets.
 * Both overloads share m_inventoryRenderer, which is built once and reused, and set m_moveType and
 * m_align, which decide the button text and the layout. Any click routed through OnButtonClick
 * fades the dialog out and raises OnFadeOut, and only the move button also invokes MoveItem.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using UnityEngine;

public class StorageItemMoveDialog : DialogComponent
{
	public InventoryRenderer m_inventoryRendererPrefeb;
	public UILabel m_itemLevelLimitLabel;
	public UILabel m_defaultValueLabel;
	public UILabel m_itemDescLabel;
	public UILabel m_itemUniqueDescLabel;
    public UILabel m_itemMaterialDescLabel;
	public UILabel m_expPercentLabel;
    public UILabel m_moveLabel;
	public UIButton m_moveButton;
	public UIButton m_exitButton;
    public GameObject m_levelArrowObjcet;
	public GameObject m_uiPanel;
	public GameObject m_arrowContainer;
    public UILabel[] m_runeDescLabel;
    public UILabel[] m_runeValueLabel;
    public UISprite[] m_descSockets;
    public UITextureLoaderFromAssetBundle[] m_descRuneSockets;
    public UIProgressBar m_itemExpProgressBar;
    public Action MoveItem;
    public Action OnFadeOut;
    public UILabel m_gradeLabel;
    public UISprite m_gradeSprite;
    public TabContainer m_tabContainer;
    /// <summary>
    /// The two offsets mirror each other. SetDialogType puts the panel on one of them and the arrow
    /// on the other, so the two always sit on opposite sides.
    /// </summary>
    private Vector3 m_inventoryToStaragePos = new Vector3(335, 0, 0);
    private Vector3 m_storageToInventoryPos = new Vector3(-335, 0, 0);
	/// <summary>
	/// Built by the first SetData call and kept after that, so later SetData calls neither rebuild
	/// it nor pass it new data.
	/// </summary>
	private InventoryRenderer m_inventoryRenderer;
    private InventoryItem m_selectedItem;
	/// <summary>
	/// True means the move goes to storage and the button reads MoveToStorage; false means it goes
	/// to inventory.
	/// </summary>
	private bool m_moveType;
	private E_ALIGN m_align = E_ALIGN.Center;


	protected override void Awake()
	{
        // Starts with every socket slot hidden, so that SetItemSockets only has to reveal the
        // first slotCount entries.
        RefreshSocket();	
	}

	public enum E_ALIGN
	{
		Center = 0,
		Left,
		Right,
	}

	/// <summary>
	/// When it is not empty, it replaces the move label near the end of the InventoryItem SetData,
	/// overriding the text SetMoveButton wrote.
	/// </summary>
	public string SetButtonString { get; set; }

	/// <summary>
	/// Fills the dialog for a non-stack item; align defaults to 0, which is Center, and
	/// isAccessoriSelect switches the value label to a min~max range.
	/// </summary>
	public void SetData(InventoryItem item, bool type, bool hideButtons = false , E_ALIGN align = 0, bool isAccessoriSelect = false)
	{
		m_selectedItem = item;
		m_moveType = type;
		m_align = align;
		ItemInfo itemInfo = ItemTable.GetItemInfo(item.ItemTableID);
		int needExp = 0;
        // Pets take their required experience from the pet grade table and hide the level limit
        // label; other items use their grade row together with their item type.
        if (item.Info.Type != ItemType.Pet)
        {
            ItemGradeInfo info = ItemGradeTable.GetGradeInfo(itemInfo.GetGradeKey());
            needExp = info.NeedUpgradeExp(m_selectedItem.Info.Type);
        }
        else
        {
            needExp = PetGradeTable.GetExp(m_selectedItem.Info.Grade);
            m_itemLevelLimitLabel.gameObject.SetActive(false);
        }

        // When needExp is 0, percent falls back to 1 and the bar shows full instead of dividing by
        // zero. Exp 30 with needExp 120 gives 0.25, which the P1 format shows with one decimal
        // place.
        float percent = needExp != 0 ? (float)item.Exp / (float)needExp : 1.0f;
        bool bCheck = false;
        // RequireLvCheck sets bCheck through its out parameter, and bCheck then decides whether
        // the level arrow is shown.
        m_itemLevelLimitLabel.text = UIUnitConverter.RequireLvCheck(item.Info.RequireLv, Engine.Instance.PlayerInfo.Level.RawValue, out bCheck,item.Info.NativeCategory);

        if (m_levelArrowObjcet != null)
        {
            m_levelArrowObjcet.gameObject.SetActive(bCheck);
        }
        if (ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear) || m_selectedItem.Info.Type == ItemType.Pet)
        {
            if (m_itemExpProgressBar != null)
            {
                m_itemExpProgressBar.value = percent;
            }
            if (m_expPercentLabel != null)
            {
                m_expPercentLabel.text = percent != 0 ? percent.ToString("P1") : "0%";
            }
            // A grade value of 6 or above forces the bar full and shows MAX; the same threshold
            // unlocks the second option tab in SetOptionTabButton.
            if ((int)item.Info.Grade >= 6)
            {
                m_itemExpProgressBar.value = 1;
                m_expPercentLabel.text = "MAX";
            }
        }
        else
        {
            m_itemExpProgressBar.gameObject.SetActive(false);
        }
        SetInventoryRenderer();
		SetMoveButton();
		SetDefaultText(isAccessoriSelect);
        SetOptionDesc(0);
		int slotCount = item.Info.SocketCount;

		// Because && binds tighter than ||, sockets are filled for items that are both Equip and
		// Gear, or for any pet.
		if (ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Equip) && ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Gear) || item.Info.Type == ItemType.Pet)
		{
            SetItemSockets(slotCount);

			// Walks every SocketInfos entry, not just slotCount, so the label and icon arrays need
			// at least SocketInfos.Length elements. An empty entry below slotCount shows the
			// EmptySlot text, and one beyond it shows nothing.
			for (int i = 0; i < item.SocketInfos.Length; ++i)
			{
				if (item.SocketInfos[i] != StackItemTableID.Invalid)
				{
					StackItemInfo info = StackItemTable.GetInfo(item.SocketInfos[i]);
					m_runeDescLabel[i].text = info.UniqueOption.GetDesc();
					// 유니크는 값이 하나만 있으므로
					m_runeValueLabel[i].text = info.UniqueOption.GetValue();
                    m_descRuneSockets[i].SetTextureName(info.IconID);
                    // The rune icon is shown or hidden through alpha (1 versus 0.001) rather than
                    // by deactivating its object.
                    m_descRuneSockets[i].GetTexture().alpha = 1.0f;
                    // Socket index 3 of a weapon gets a different slot frame sprite from every
                    // other filled socket.
                    if(item.Info.Type == ItemType.Weapon && i == 3)
                    {
                        m_descSockets[i].spriteName = "slot_slot02";
                    }   
                   else
                   {
                        m_descSockets[i].spriteName = "slot_slot01";
                   }
				}
				else
				{
					if (i < slotCount)
					{
						m_runeDescLabel[i].text = UIStringDatas.GetStringData(UIStringDatas.StringData.EmptySlot);
					}
					else
					{
						m_runeDescLabel[i].text = string.Empty;
					}
					
					m_runeValueLabel[i].text = string.Empty;
                    m_descRuneSockets[i].GetTexture().alpha = 0.001f;
				}
			}
		}
		SetDialogType();

		if (!string.IsNullOrEmpty(SetButtonString))
		{
			m_moveLabel.text = SetButtonString;
		}

		if (hideButtons)
		{
			m_arrowContainer.SetActive(false);
			m_moveButton.gameObject.SetActive(false);
		}

        // The grade sprite is decided in three steps, and later steps win. It is hidden for grade
        // X, for levels above Max_Class_Level, and for accessories or costumes. It is shown again
        // for any gear or cloak. It is always hidden for pets. For example, a gear item of grade X
        // is hidden first and then shown again.
        if (m_selectedItem.Info.Grade == GradeType.X || m_selectedItem.Level > FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value ||
            m_selectedItem.Info.NativeCategory == ItemCategory.Accessory || m_selectedItem.Info.NativeCategory == ItemCategory.Costume)
        {
            m_gradeSprite.gameObject.SetActive(false);
        }

        if(ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear) || m_selectedItem.Info.Type == ItemType.Cloak )
        {
            m_gradeSprite.gameObject.SetActive(true);
        }

        if (item.Info.Type == ItemType.Pet)
        {
            m_gradeSprite.gameObject.SetActive(false);
        }
        else
        {
            SetItemGrade(m_gradeSprite, m_gradeLabel);
        }
        // The tabs are created only once, but SetOptionTabButton resets the selection and the
        // second tab's state on every call.
        CreateOptionTabButton();
        SetOptionTabButton();
        SetLegendUniqueDescArea(item);
	}

    void SetLegendUniqueDescArea(InventoryItem item)
    {
        // The legend and unique description label is visible only for armor and weapons.
        m_itemUniqueDescLabel.gameObject.SetActive(item.Info.Type == ItemType.Armor || item.Info.Type == ItemType.Weapon);
    }

    void SetItemGrade(UISprite gradeSprte, UILabel gradeLabel)
    {
        gradeLabel.text = UIUnitConverter.GetItemGradeText(m_selectedItem);
        gradeSprte.spriteName = UIUnitConverter.GetItemGradeSpriteName(m_selectedItem);
    }

    /// <summary>
    /// SetData's later grade checks run after this method and can turn the grade sprite back on.
    /// </summary>
    private void SetDefaultText(bool isAccessoriSelect)
    {
        if (isAccessoriSelect)
        {
            m_defaultValueLabel.text = m_selectedItem.ValueTypeString + " " + m_selectedItem.Info.MinValue + "~" + m_selectedItem.Info.MaxValue;
            m_gradeSprite.gameObject.SetActive(false);
        }
        else if( m_selectedItem.Info.Type == ItemType.Pet)
        {
            m_defaultValueLabel.text = m_selectedItem.Info.Name;
        }
        else
        {
            m_defaultValueLabel.text = m_selectedItem.GetValueDesc();
        }
    }

	private void SetMoveButton()
	{
		m_moveLabel.text = m_moveType ? UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToStorage) :
			UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToInventory);
	}

    /// <summary>
    /// Only reveals slots and never hides them; hiding comes from RefreshSocket in Awake. count
    /// must not exceed the socket array lengths.
    /// </summary>
    private void SetItemSockets(int count)
    {
        for(int i = 0; i < count; i++)
        {
            m_descSockets[i].alpha = 1.0f;
            m_runeDescLabel[i].gameObject.SetActive(true);
            m_descRuneSockets[i].gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Runs only while no renderer exists; once it is created, later calls leave the renderer and
	/// its data unchanged. The renderer is parented to m_uiPanel so it moves with the panel layout.
	/// </summary>
	private void SetInventoryRenderer()
	{
		if (m_inventoryRenderer == null)
		{
			m_inventoryRenderer = Instantiate(m_inventoryRendererPrefeb) as InventoryRenderer;
			m_inventoryRenderer.transform.parent = m_uiPanel.transform;
			m_inventoryRenderer.transform.localPosition = new Vector3(-170.0f, 112.0f, 0.0f);
			m_inventoryRenderer.transform.localScale = Vector3.one;
            m_inventoryRenderer.setData(m_selectedItem);
		}
    }

    /// <summary>
    /// Pets show their unique option with its value, or NoneOptionsPet when they have none. Other
    /// items fill both the unique and the legend description labels.
    /// </summary>
    private void SetOptionDesc(int index = 0)
    {
        if (m_selectedItem.Info.Type == ItemType.Pet)
        {
            if (m_selectedItem.Info.UniqueOption != null)
            {
                m_itemDescLabel.text = m_selectedItem.Info.UniqueOption.GetDescAppendValue();
            }
            else
            {
                m_itemDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NoneOptionsPet);
            }
        }
        else
        {
            m_itemDescLabel.text = m_selectedItem.UniqueDescAppendValue;
            m_itemUniqueDescLabel.text = m_selectedItem.LegendOptionDescAppendValue;
        }
        
    }

	/// <summary>
	/// Left puts the panel at -335 and the arrow at +335 with no rotation. Right mirrors this and
	/// turns the arrow 180 degrees so it points the other way. Center puts both at the origin.
	/// </summary>
	private void SetDialogType()
	{
		if( m_align == E_ALIGN.Left)
		{
			m_uiPanel.transform.localPosition = m_storageToInventoryPos;
			m_arrowContainer.transform.localPosition = m_inventoryToStaragePos;
			m_arrowContainer.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		}
		else if( m_align == E_ALIGN.Right)
		{
			m_uiPanel.transform.localPosition = m_inventoryToStaragePos;
			m_arrowContainer.transform.localPosition = m_storageToInventoryPos;
			m_arrowContainer.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
		}
		else 
		{
			m_uiPanel.transform.localPosition = Vector3.zero;
			m_arrowContainer.transform.localPosition = Vector3.zero;;
			m_arrowContainer.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// Stack items have no experience, grade, level limit or sockets, so those widgets are hidden
	/// and the material label takes their place. SetItemSockets(0) reveals no slots.
	/// </summary>
	public void SetData(StackInventoryItem item, bool type, E_ALIGN align, int dummy = 0, int dummy2 = 0)
	{
		m_itemExpProgressBar.gameObject.SetActive(false);
		m_gradeSprite.gameObject.SetActive(false);
		m_itemLevelLimitLabel.gameObject.SetActive(false);
		m_itemDescLabel.gameObject.SetActive(false);
		m_itemUniqueDescLabel.gameObject.SetActive(false);
		m_itemMaterialDescLabel.gameObject.SetActive(true);

        if (m_inventoryRenderer == null)
		{
			m_inventoryRenderer = Instantiate(m_inventoryRendererPrefeb) as InventoryRenderer;
			m_inventoryRenderer.transform.parent = m_uiPanel.transform;
			m_inventoryRenderer.transform.localPosition = new Vector3(-170.0f, 112.0f, 0.0f);
			m_inventoryRenderer.transform.localScale = Vector3.one;
            m_inventoryRenderer.setData(item);
		}
		SetItemSockets(0);
		m_align = align;
		m_moveType = type;
		m_moveLabel.text = m_moveType ? UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToStorage) :
			UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToInventory);
        
        // 어떤 것을 보여줄 것인가
        if( (item.Info.StackItemType == StackItemType.Simple_Material) || (item.Info.StackItemType == StackItemType.SpecialRune) ||
            (item.Info.StackItemType == StackItemType.Buff) || (item.Info.StackItemCategory == StackItemCategory.SealStone))
        {
            // Simple materials, special runes, buffs and seal stones show their option description
            // followed by GetValue(1, true). Every other stack item shows its plain item
            // description.
            m_itemMaterialDescLabel.text = item.Info.UniqueOption.GetDesc() + " " + item.Info.UniqueOption.GetValue(1, true);
        }
        else
        {
            m_itemMaterialDescLabel.text = item.Info.ItemDesc;
        }
		SetDialogType();
    }

    /// <summary>
    /// Builds a level requirement string wrapped in NGUI color tags. With itemLevel 0 it returns
    /// "Lv.1" for HeirEquip and the no-limit text otherwise. When itemLevel is 71 or above, the
    /// ImpossibleEquip or LimitLevel text is replaced by GurdianClass. For example, itemLevel 50
    /// with playerLevel 40 yields ImpossibleEquip followed by the limit ": 50".
    /// </summary>
    private string RequireLvCheck(int itemLevel, int playerLevel, ItemCategory itemCategory = ItemCategory.Equip)
    {
        string rtValue;

        if (itemLevel == 0)
        {
            if (itemCategory == ItemCategory.HeirEquip)
            {
                rtValue = "Lv.1";
            }
            else
            {
                rtValue = "[EBE4D6] " + UIStringDatas.GetStringData(UIStringDatas.StringData.NoLimitLevel) + " [-]";
            }

            return rtValue;
        }

        if (itemLevel > playerLevel)
        {
            rtValue = "[C92E23]" + UIStringDatas.GetStringData(UIStringDatas.StringData.ImpossibleEquip) + "[-] / " + UIStringDatas.GetStringData(UIStringDatas.StringData.LimitLevel) + " : " + itemLevel;
        }
        else
        {
            rtValue = "[EBE4D6]" + UIStringDatas.GetStringData(UIStringDatas.StringData.LimitLevel) + " : " + itemLevel + " [-]";
        }

        if (itemLevel >= 71)
        {
            rtValue = UIStringDatas.GetStringData(UIStringDatas.StringData.GurdianClass);
        }
        return rtValue;
    }

	/// <summary>
	/// The loop length comes from m_descSockets, so the rune label and rune icon arrays need at
	/// least as many entries. Setting alpha to 0.001 keeps a slot frame nearly invisible.
	/// </summary>
	private void RefreshSocket()
	{
		for (int i = 0; i < m_descSockets.Length; ++i)
		{
			m_descSockets[i].alpha = 0.001f;
            m_runeDescLabel[i].gameObject.SetActive(false);
			m_descRuneSockets[i].gameObject.SetActive(false);
		}
    }	

	/// <summary>
	/// MoveItem runs only for the move button and only when it has been assigned. Every click,
	/// including the exit button, fades the dialog out.
	/// </summary>
	public void OnButtonClick(GameObject target)
	{
        if (m_moveButton != null && target == m_moveButton.gameObject && MoveItem != null)
        {
            MoveItem();
        }

        fadeOutEffect();
	}

    /// <summary>
    /// The early return stops OnTabSelected from being subscribed again on later SetData calls. The
    /// second tab reads UniqueOptionLabel for grade X and FinalityOption otherwise.
    /// </summary>
    void CreateOptionTabButton()
    {
        if (m_tabContainer.tabbuttons.Count > 0)
            return;

        string[] tabLabels = new string[2];

        tabLabels[0] = UIStringDatas.GetStringData(UIStringDatas.StringData.NormalOption);
        tabLabels[1] = m_selectedItem.Info.Grade == GradeType.X ? UIStringDatas.GetStringData(UIStringDatas.StringData.UniqueOptionLabel) : UIStringDatas.GetStringData(UIStringDatas.StringData.FinalityOption);

        m_tabContainer.SetTabbuttonText(tabLabels);
        m_tabContainer.OnTabSelected += OnClickOptionTabButton;
    }

    /// <summary>
    /// Selects the first tab. The second tab's button and toggle are enabled only when the grade
    /// value is 6 or more; otherwise its sprite drops to alpha 0.005.
    /// </summary>
    void SetOptionTabButton()
    {
        m_tabContainer.selectedTabbuttonIndex = 0;
        ((m_tabContainer.tabbuttons[1].GetComponent<UIButton>())).enabled = (int)m_selectedItem.Info.Grade >= 6;
        ((m_tabContainer.tabbuttons[1].GetComponent<UIToggle>())).enabled = (int)m_selectedItem.Info.Grade >= 6;
        m_tabContainer.tabbuttons[1].GetComponent<UISprite>().alpha = (int)m_selectedItem.Info.Grade >= 6 ? 1.0f : 0.005f;
    }

    public void OnClickOptionTabButton(int index)
    {
        SetOptionDesc(index);
    }

    /// <summary>
    /// Runs the base fade-out first and then notifies OnFadeOut listeners, if there are any.
    /// </summary>
    protected void fadeOutEffect()
    {
        base.fadeOutEffect();

        if (OnFadeOut != null)
        {
            OnFadeOut();
        }
    }
}
