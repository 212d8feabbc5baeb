/*
 * Shows one craftable entry in a list: its title, description, icon, light color, required
 * material slots and whether it can be made now. SetData stores the entry and the click callback,
 * fills the labels, and then runs the material, icon and availability steps in that order.
 * OnClickRenderer later passes the stored entry's ItemProducedID to the callback. Material slots
 * are instantiated on demand and kept in a list, so a later SetData reuses them and hides the ones
 * the new entry does not need.
 */
using Assets.Script.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MakingAttributeRenderer : MonoBehaviour
{
    public InventoryEquipSlot m_inventoryEquipSlotPrefab;
    public UITextureLoaderFromAssetBundle m_iconTexture;
    public UISprite m_lightSprite;
    public UILabel m_titleLabel;
    public UILabel m_descLabel;
    public UILabel m_possibleMakingLabel;
    public GameObject[] m_materialItemPos;

    private ItemProducedInfo m_itemProducedInfo;
    /// <summary>
    /// Called with the entry's ItemProducedID when the row is clicked.
    /// </summary>
    private Action<int> m_onClickRenderer;
    /// <summary>
    /// Pool of material slots, indexed like m_materialItemPos; only CreateEquipRenderer adds to it.
    /// </summary>
    private readonly List<InventoryEquipSlot> m_materialRenderers = new List<InventoryEquipSlot>();

    #region Inner Function

    #region Set Player Attrubute Data

    public void SetData(ItemProducedInfo producedInfo, Action<int> onClickRenderer)
    {
        m_itemProducedInfo = producedInfo;
        m_onClickRenderer = onClickRenderer;

        // A null entry is still stored before returning, so OnClickRenderer then does nothing and
        // the labels keep their previous text.
        if (m_itemProducedInfo == null)
        {
            Util.DevLog("제작 정보를 찾을 수 없음");
            return;
        }

        m_titleLabel.text = producedInfo.Title;
        m_descLabel.text = producedInfo.FrontExplanation;

        // Set materail item renderer
        SetMaterailRenderer();

        SetAttrubuteIcon();
        SetPossibleState();
    }

    private void SetMaterailRenderer()
    {
        var materialDatas = m_itemProducedInfo.StackMaterials;
        // Every existing slot is hidden first, so leftover slots from an entry with more materials
        // disappear.
        for (int i = 0; i < m_materialRenderers.Count; ++i)
        {
            m_materialRenderers[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < materialDatas.Length; ++i)
        {
            // Only indices 0 to 5 get a slot; a seventh material logs a message and stops the
            // loop.
            if (i > 5)
            {
                Util.DevLog("제작 재료 슬롯 갯수 초과. ItemProducedID : " + m_itemProducedInfo.ItemProducedID);
                return;
            }
            CreateEquipRenderer(materialDatas[i], i);
        }
    }

    private void CreateEquipRenderer(ProduceMaterialData data, int index)
    {
        if (m_inventoryEquipSlotPrefab == null)
        {
            Util.DevLog("프리팹 연결 오류 InventoryEquipSlot");
            return;
        }

        // 재료아이템 갯수가 6개를 넘지 않을 것이므로,
        // 최정적으로 최대 6개가 넘지 않음.
        if (index >= m_materialRenderers.Count)
        {
            // Indices arrive in order starting from 0, so a new slot is needed exactly when index
            // equals the pool size. Each new slot is parented under the matching position object
            // at its origin and at half scale.
            var slot = Instantiate(m_inventoryEquipSlotPrefab);
            slot.transform.parent = m_materialItemPos[index].transform;
            slot.transform.localPosition = Vector3.zero;
            slot.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            m_materialRenderers.Add(slot);
        }

        m_materialRenderers[index].gameObject.SetActive(true);
        m_materialRenderers[index].SetData(data.StackItemId, true, data.NeedCount);
    }

    private void SetAttrubuteIcon()
    {
        m_iconTexture.SetTextureName(m_itemProducedInfo.Icon);
        m_lightSprite.color = UIUnitConverter.GetLegendItemLightColor(m_itemProducedInfo.LegendType);
    }

    private void SetPossibleState()
    {
        bool result = ItemProducedTable.IsPossibleMaking(m_itemProducedInfo.ItemProducedID);
        if (result)
        {
            m_possibleMakingLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingAttributePossible);
        }
        // The label's parent object is shown only when making is possible, and the label text is
        // set only in that case.
        m_possibleMakingLabel.transform.parent.gameObject.SetActive(result);
    }

    #endregion
    #endregion

    #region Event Function

    #region On Click Event

    public void OnClickRenderer()
    {
        // Does nothing if SetData received a null entry or a null callback.
        if (m_itemProducedInfo != null && m_onClickRenderer != null)
        {
            m_onClickRenderer(m_itemProducedInfo.ItemProducedID);
        }
    }
    #endregion

    #endregion
}
