/*
 * Previews costume packages on the player's own character, with one tab per package, one icon slot
 * per item and a 3D model wearing the selected set. SetData has to run before Start, because it
 * fills the package key list that Start uses to set up the tabs and the first package. Start then
 * loads the model through OnLoadUIModel. Later tab clicks go through SetOutput and the
 * OnChangeOutput coroutine, which re-equip the model and refresh the slots. m_loadComplete is
 * cleared while a load runs, and until it is set again it blocks both closing and further tab
 * changes.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CostumePrevShowDialog : DialogComponent
{
    [Serializable]
    public struct ModelTRS
    {
        public Vector3 Position;
        public float Rotation;
        public float Scale;
    }

    [SerializeField]
    private ModelTRS[] m_modelTrsList;

    [SerializeField]
    private UIButton m_closeButton;
    [SerializeField]
    private UITextureLoaderFromAssetBundle m_texture;

    [Space]
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_informationLabel;

    [Space]
    [Header("ItemSlot")]
    [SerializeField]
    private UITextureLoaderFromAssetBundle[] m_equipSlots;
    [SerializeField]
    private GameObject[] m_equipSlotContainer;
    [SerializeField]
    private UISprite m_equipSlotBackground;
    [SerializeField]
    private UILabel m_equipSlotTitleLabel;
    [SerializeField]
    private int m_equipSlotOffset = 10;

    [Space]
    [Header("TabContainer")]
    [SerializeField]
    private UIToggle[] m_toggleList;
    [SerializeField]
    private UISprite m_toggleBackground;
    [SerializeField]
    private UILabel m_toggleTitleLabel;
    [SerializeField]
    private int m_toggleBGOffset = 10;

    [Header("Model Option")]
    [SerializeField]
    [Space]
    private GameObject m_modelContainer;


    private CostumeRewardInfo m_infoData;

    /// <summary>
    /// Package keys in the order PackageInfos enumerates them; tab i shows package m_keyList[i].
    /// </summary>
    private List<int> m_keyList = new List<int>();
    private int m_lastToggleIndex;

    private bool m_loadComplete;

    private Assets.Script.Engine.CreatureScript m_model;

    [SerializeField] UIModelController m_modelController;

    protected override void Awake()
    {
        InitDepth();
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CostumePreview);
        m_informationLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BuyShopItemNoticeOne);

        m_equipSlotTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopCostumePreviewSlot);
        m_toggleTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopCostumePreviewType);
    }

    private IEnumerator Start()
    {
        SetToggleButtons();
        // GetOutputList(0) reads m_keyList[0], so SetData must have supplied at least one package.
        var itemList = GetOutputList(0);
        SetItemSlots(itemList);

        yield return OnLoadUIModel(itemList);
    }

    private void SetItemSlots(InventoryItem[] itemList)
    {
        int boxColliderHeight = 0;
        for (int i = 0; i < m_equipSlots.Length; ++i)
        {
            // Slots past the item count are hidden, and only shown slots add their collider height
            // to the background; for example, three 80-unit slots with an offset of 10 give 250.
            if (i >= itemList.Length)
            {
                m_equipSlotContainer[i].SetActive(false);
                continue;
            }
            m_equipSlotContainer[i].SetActive(true);
            m_equipSlots[i].SetTextureName(itemList[i].Info.IconID);

            var boxCollider = m_equipSlots[i].GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxColliderHeight += (int)boxCollider.size.y;
            }
        }
        m_equipSlotBackground.height = boxColliderHeight + m_equipSlotOffset;
    }

    private void SetToggleButtons()
    {
        int boxColliderHeight = 0;
        for (int i = 0; i < m_toggleList.Length; ++i)
        {
            // Tabs beyond the package count are hidden; visible tabs are numbered from 1, and
            // their collider heights size the background.
            if (i >= m_keyList.Count)
            {
                m_toggleList[i].gameObject.SetActive(false);
            }
            else
            {
                var boxCollider = m_toggleList[i].GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    boxColliderHeight += (int)boxCollider.size.y;
                }

                var label = m_toggleList[i].GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = (i + 1).ToString();
                }
            }
        }
        m_toggleBackground.height = boxColliderHeight + m_toggleBGOffset;
    }

    public void SetData(CostumeRewardInfo info)
    {
        m_infoData = info;
        
        foreach(var pair in m_infoData.PackageInfos)
        {
            m_keyList.Add(pair.Key);
        }
    }

    public void OnButtonClick()
    {
        if (m_loadComplete == false)
        {
            return;
        }

        fadeOutEffect(0.0f);
    }

    public void OnToggleClick()
    {
        // Calls for a toggle turning off are ignored; the newly selected toggle is found by index,
        // and that index drives SetOutput.
        if (UIToggle.current.value == false) { return; }

        // Set Data and Load Model
        for (int i = 0; i < m_toggleList.Length; ++i)
        {
            if (m_toggleList[i] != UIToggle.current)
                continue;

            SetOutput(i);
            break;
        }
    }

    private IEnumerator OnLoadUIModel(InventoryItem[] itemList)
    {
        var classID = Assets.Script.Engine.Engine.Instance.PlayerInfo.ClassID;
        ModelTRS trs = m_modelTrsList[classID];
        // The creature is built already wearing the package items, under the model controller at
        // zero local position; ContainerPosition then applies the per-class offset.
        m_model = Assets.Script.Engine.Engine.CreateUIWindowCreature(Assets.Script.Engine.Engine.Instance.PlayerInfo, m_modelController.transform, Vector3.zero, new Quaternion(0, trs.Rotation, 0, 0), new Vector3(trs.Scale, trs.Scale, trs.Scale), itemList);
        m_model.GrabWeapon(false);
        m_model.Stand();

        m_modelController.Attach(m_model.gameObject);

        m_modelController.ContainerPosition = trs.Position;

        // Completion is flagged one frame after the model is created.
        yield return null;

        m_loadComplete = true;
    }

    private IEnumerator OnChangeOutput(int index)
    {
        // Tab colliders are switched off while the model re-equips and come back on one frame
        // later together with the flag, so tab clicks are not received during the change.
        OnEnableToggles(false);
        InventoryItem[] outputList = GetOutputList(index);

        m_model.EquipItems(outputList, LoadPolicy.Block, true);
        m_model.GrabWeapon(false);
        m_model.Stand();
        SetItemSlots(outputList);
        yield return null;

        m_loadComplete = true;
        OnEnableToggles(true);
    }

    private void SetOutput(int index)
    {
        if (m_loadComplete == false)
            return;

        m_loadComplete = false;
        m_lastToggleIndex = index;

        StartCoroutine("OnChangeOutput", index);
    }

    private InventoryItem[] GetOutputList(int index)
    {
        int key = m_keyList[index];
        var itemList = m_infoData.PackageInfos[key];

        List<InventoryItem> outItem = new List<InventoryItem>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            // Each package entry is resolved to the item table id for the player's class; entries
            // with no item for that class are skipped, so the list can be shorter than the
            // package.
            ItemTableID itemTableID = new ItemTableID(ItemGroupTable.Get(itemList[i].MinItemInfo, Assets.Script.Engine.Engine.Instance.PlayerInfo.ClassID));
            if (itemTableID == ItemTableID.Invalid)
            {
                continue;
            }
            ItemInfo itemInfo = ItemTable.GetItemInfo(itemTableID);

            // Only the first equip index of the item's type is used as its slot.
            EquipIndex type = ItemTypeHelper.ToEquipIndex(itemInfo.Type)[0];
            // The preview item takes its ItemID from the loop index, which stays unique within the
            // list even when entries are skipped; the other values are zero and the option lists
            // are empty.
            InventoryItem oItem = new InventoryItem(new ItemID(i), itemTableID, type, 0, 0, 0, new DynamicOption[] { }, new StackItemTableID[] { });
            outItem.Add(oItem);
        }

        return outItem.ToArray();
    }

    private void OnEnableToggles(bool bEnable)
    {
        for (int i = 0; i < m_toggleList.Length; ++i)
        {
            var boxCollider = m_toggleList[i].GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = bEnable;
            }
        }
    }
}
