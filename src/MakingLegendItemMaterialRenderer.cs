/*
 * Shows one crafting material slot: its icon and an owned-versus-needed count, tinted when the
 * player has too few. Clicks go back to the owning dialog. SetData fills the slot for a recipe
 * material, and SetEmptyMaterailData blanks it and detaches the click handler.
 */
using System;
using Assets.Script;
using Assets.Script.Engine;
using UnityEngine;

public class MakingLegendItemMaterialRenderer : MonoBehaviour
{
    public UITextureLoaderFromAssetBundle m_iconTexture;
    public UISprite m_attributeLightSprite;
    public UILabel m_countLabel;

    private ProduceMaterialData m_produceMaterialData;
    private Action<StackItemTableID, int> m_onClickRenderer;

    public void SetData(ProduceMaterialData materialData, Action<StackItemTableID, int> onClickRenderer)
    {
        m_produceMaterialData = materialData;
        m_onClickRenderer = onClickRenderer;
        SetMaterailData();
    }

    /// <summary>
    /// The owned count is capped at the need. With 5 needed, owning 8 shows 5 of 5 in the normal
    /// format with a white icon, owning 3 shows 3 of 5 in the short format with a tint, and owning
    /// none shows 0 of 5. A missing table entry leaves the previous icon and text.
    /// </summary>
    private void SetMaterailData()
    {
        var stackItemInfo = StackItemTable.GetInfo(m_produceMaterialData.StackItemId);
        if (stackItemInfo == null)
        {
            Util.DevLog("스택아이템 정보가 없음. StackItemTableID : " + m_produceMaterialData.StackItemId);
            return;
        }
        m_iconTexture.SetTextureName(stackItemInfo.IconID);
        var isEnough = true;
        var currentCount = 0;
        var countFormat = UIStringDatas.StringData.MakingMaterialCountNotEnoughFormat;
        var stackInventoryItem = Engine.Instance.InventoryManager.GetStackInventoryItem(m_produceMaterialData.StackItemId);
        if (stackInventoryItem == null)
            isEnough = false;
        else if (stackInventoryItem.Count < m_produceMaterialData.NeedCount)
        {
            currentCount = stackInventoryItem.Count;
            isEnough = false;
        }
        else
        {
            currentCount = m_produceMaterialData.NeedCount;
            countFormat = UIStringDatas.StringData.MakingMaterialCountFormat;
        }

        m_iconTexture.GetTexture().color = isEnough ? new Color(1, 1, 1) : NGUIMath.HexToColor(0x009CBEFF);
        m_countLabel.text = UIStringDatas.GetStringData(countFormat, currentCount, m_produceMaterialData.NeedCount);
    }
    public void SetEmptyMaterailData()
    {
        m_onClickRenderer = null;
        m_iconTexture.SetTextureName(string.Empty);
        m_attributeLightSprite.gameObject.SetActive(false);
        m_countLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingMaterialCountNotEnoughFormat, 0, 0);
    }

    /// <summary>
    /// Does nothing after SetEmptyMaterailData, which clears the callback.
    /// </summary>
    public void OnClcikRenderer()
    {
        if (m_onClickRenderer != null)
            m_onClickRenderer(m_produceMaterialData.StackItemId, m_produceMaterialData.NeedCount);
    }
}
