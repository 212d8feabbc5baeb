/*
 * Lets the player choose how many items of one stack to sell, or to move between inventory and
 * storage, and reports that count through OnCountEvent. SetData picks the mode, creates a copy of
 * the item that is shown with the remaining count, and syncs the text field and slider. The count
 * can be changed with the plus and minus buttons, the slider or typing. Update re-reads and clamps
 * the typed value every frame and enables the action buttons only when the entry is valid. Each
 * action button sends its count and fades the dialog out.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System;

public class CountEventDialog : DialogComponent
{
    public InventoryRenderer    m_inventoryRendererPrefab;
    public GameObject           m_rendererPos;
    public UIProgressBar        m_countSlider;
    public UIButton             m_allCountButton;
    public UIButton             m_confirmButton;
    public UIButton             m_cancelButton;
    public UIButton             m_sellButton;
    public UIButton             m_plusButton;
    public UIButton             m_minusButton;
    public UILabel              m_titleLabel;
    public UILabel              m_allConfirmButtonLabel;
    public UILabel              m_confirmButtonLabel;
    public UILabel              m_sellButtonLabel;
    public UILabel              m_priceLabel;
    public UIInput              m_inputLabel;
    public UISprite             m_priceIconSprite;

    /// <summary>
    /// Discrete slider steps are applied only to stacks of at most this size; with the default of
    /// 0, they are never set.
    /// </summary>
    public int m_sliderStepsLimitValue = 0;

    public Action<int> OnCountEvent = null;

    private int m_totalCount;
    private StackInventoryItem m_selectedItem;
    private InventoryRenderer m_itemRenderer;
    private int m_currentSelectedCount;
    private bool m_isOnInven;

    protected override void Start()
    {
        base.Start();
        // Confirm starts disabled; Update enables it once the field holds a valid count.
        m_confirmButton.isEnabled = false;


    }

    void Update()
    {
        if (m_inputLabel == null)
        {
            return;
        }

        if (m_inputLabel.value == string.Empty )
        {
            m_sellButton.isEnabled = false;
            m_confirmButton.isEnabled = false;
            return;
        }

        // A value below 1 is replaced with "1", but the buttons stay off for this frame and are
        // enabled on the next.
        if(System.Convert.ToInt32(m_inputLabel.value) < 1)
        {
            m_inputLabel.value = "1";
            m_sellButton.isEnabled = false;
            m_confirmButton.isEnabled = false;
            return;
        }
        
        // Values above the stack size are clamped to it; typing 50 for a stack of 12 shows 12.
        if (System.Convert.ToInt32(m_inputLabel.value) > m_totalCount)
        {
            m_inputLabel.value = m_totalCount.ToString();
        }
        m_currentSelectedCount = System.Convert.ToInt32(m_inputLabel.value);
        m_sellButton.isEnabled = true;
        m_confirmButton.isEnabled = true;

        if (m_totalCount == 1)
        {
            m_countSlider.value = 1;
        }
    }

    public void SetData(bool isOnInventory, StackInventoryItem item, string title, string ConfirmStr = null, bool isKeep = true)
    {
        m_isOnInven = isOnInventory;
        // Every dialog opens with a count of 1.
        m_currentSelectedCount = 1;
        m_titleLabel.text = title;
        // Sell mode shows only the sell button. Move mode shows confirm and move-all, and isKeep
        // picks the inventory-to-storage or storage-to-inventory labels.
        m_sellButton.gameObject.SetActive(isOnInventory);
        m_confirmButton.gameObject.SetActive(!isOnInventory);
        m_allCountButton.gameObject.SetActive(!isOnInventory);

        if(isOnInventory)
        {
            m_sellButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Sell);
            m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.InputSellCount);
        }
        else {
            m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.ChooseMovedCount);
            m_allConfirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AllMove);
            m_confirmButtonLabel.text = isKeep ? UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToStorage) : UIStringDatas.GetStringData(UIStringDatas.StringData.MoveToInventory);
            m_allConfirmButtonLabel.text = isKeep ? UIStringDatas.GetStringData(UIStringDatas.StringData.AllMoveInventoryToStorage) : UIStringDatas.GetStringData(UIStringDatas.StringData.AllMoveStorageToInventory);
        }

        CreateRenderer(item);

        SetCountLabel();
        SetSliderValuePos();
    }

    private void CreateRenderer(StackInventoryItem item)
    {
        // A new stack item is built so that lowering its Count to show the remainder leaves the
        // caller's item unchanged.
        m_selectedItem = new StackInventoryItem(item.StackItemTableID, item.Count);
        m_totalCount = item.Count;

        m_itemRenderer = Instantiate<InventoryRenderer>(m_inventoryRendererPrefab);
        m_itemRenderer.transform.parent = m_rendererPos.transform;
        m_itemRenderer.transform.localPosition = Vector3.zero;
        m_itemRenderer.transform.localScale = Vector3.one;

        m_itemRenderer.setData(m_selectedItem, null, false);

        SetSliderSteps(m_totalCount);
        // Plus and minus are disabled for a stack of one.
        SetActivePlusMinusButtons(m_totalCount != 1);
    }

    private void SetSliderSteps(int count)
    {
        if (count > m_sliderStepsLimitValue)
        {
            return;
        }

        m_countSlider.numberOfSteps = count;
    }

    private void SetActivePlusMinusButtons(bool isEnable)
    {
        // Both the visual state and the collider are set, so the buttons look disabled and also
        // stop taking clicks.
        m_plusButton.state = m_minusButton.state = isEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        m_plusButton.GetComponent<BoxCollider>().enabled = isEnable;
        m_minusButton.GetComponent<BoxCollider>().enabled = isEnable;
    }

    public void OnClickEvent(GameObject target)
    {
        if(target == m_confirmButton.gameObject)
        {
            if (OnCountEvent != null)
            {
                OnCountEvent(m_currentSelectedCount);
            }
            fadeOutEffect(0.0f);
        }
        else if (target == m_allCountButton.gameObject)
        {
            if (OnCountEvent != null)
            {
                // Move-all sends the whole stack, whatever count is currently chosen.
                OnCountEvent(m_totalCount);
            }
            fadeOutEffect(0.0f);
        }
        else if (target == m_sellButton.gameObject)
        {
            if (OnCountEvent != null)
            {
                OnCountEvent(m_currentSelectedCount);
            }
            fadeOutEffect(0.0f);
        }
        else if (target == m_minusButton.gameObject)
        {
            AddMaterial(false);
        }
        else if (target == m_plusButton.gameObject)
        {
            AddMaterial(true);
        }
        else if (target == m_cancelButton.gameObject)
        {
            fadeOutEffect(0.0f);
        }
    }

    private void AddMaterial(bool isAdd, int count = 1)
    {
        if (isAdd == true)
        {
            // Plus stops at the stack size and minus stops at 1, so with the default step of 1 the
            // count stays between 1 and the total.
            if (m_currentSelectedCount + count <= m_totalCount)
            {
                m_currentSelectedCount += count;
            }
        }
        else
        {
            if (m_currentSelectedCount > 1)
            {
                m_currentSelectedCount -= count;
            }
        }

        SetCountLabel();
        SetSliderValuePos();
    }

    private void SetCountLabel()
    {
        if(m_currentSelectedCount > m_totalCount)
        {
            m_currentSelectedCount = m_totalCount;
        }

        // The renderer shows what stays behind: for a stack of 10 with 3 chosen, it shows 7.
        m_selectedItem.Count = m_totalCount - m_currentSelectedCount;
        m_itemRenderer.setData(m_selectedItem, null, false);

        if (m_isOnInven)
        {
            SetPrice();
        }

        m_inputLabel.value = m_currentSelectedCount.ToString();
    }

    private void SetPrice()
    {
        int goldPrice = m_selectedItem.Info.Price * m_currentSelectedCount;
        int gemPrice = m_selectedItem.Info.GemPrice * m_currentSelectedCount;

        // A non-zero gem price takes precedence, so a gem price of 5 for 3 items shows 15 gems;
        // otherwise the gold total is shown.
        if (gemPrice != 0)
        {
            m_priceIconSprite.spriteName = "GemIcon";
            m_priceLabel.text = gemPrice.ToString();
        }
        else
        {
            m_priceIconSprite.spriteName = "GoldIcon";
            m_priceLabel.text = goldPrice.ToString();
        }
    }

    public void OnSliderValueChange()
    {
        float value = m_countSlider.value * m_totalCount;
        // Maps the slider's 0 to 1 range onto 1 to total + 1 and truncates; SetCountLabel clamps
        // the top, so for 10 items 0.5 gives 6 and 1.0 gives 11, which is clamped to 10.
        m_currentSelectedCount = (int)(value + 1f);

        SetCountLabel();
    }

    public void SetSliderValuePos()
    {
        // Count 1 sits at 0 and the full stack at 1, so 6 of 10 gives 5/9; a single-item stack
        // puts the slider at 0.
        float value = m_totalCount == 1 ? 0 : (float)(m_currentSelectedCount - 1)/(float)(m_totalCount - 1);

        m_countSlider.value = value;
    }
}
