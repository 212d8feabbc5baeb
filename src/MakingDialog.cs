/*
 * Hosts the crafting screen: a top goods bar, a row of tabs, one legend-item panel, and one
 * stack-item panel for each other production type. SetData creates the goods bar once, remembers a
 * produced id to preselect, and builds the panels and tab names from the production table, keyed
 * by tab position. Selecting a tab shows only the panel at that position and loads its data. The
 * goods bar and shop callbacks refresh whichever panel sits on the selected tab, and all panels
 * are created once and reused across SetData calls.
 */
using Assets.Script.Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MakingDialog : DialogComponent
{
    public TopGoodsBar m_topGoodsBarPrefeb;
    public MakingLegendItemDialog m_makingLegendItemDialogPrefab;
    public MakingStackItemDialog m_makingStackItemDialogPrefab;
    public TabContainer m_tabContainer;
    public UILabel m_noticeLabel;

    /// <summary>
    /// Tab position of the legend panel, set while the tabs are built.
    /// </summary>
    private int m_makingLegendDialogPos;
    private MakingLegendItemDialog m_makingLegendDialog;

    private TopGoodsBar m_topGoodsBar;
    /// <summary>
    /// Produced id to preselect; it is handed to the first stack panel that opens and then reset to
    /// -1.
    /// </summary>
    private int m_selectedProducedID;
    private readonly Dictionary<int, MakingStackItemDialog> m_makingItemDialogs =
        new Dictionary<int, MakingStackItemDialog>();
    /// <summary>
    /// Set to -1 before any tab is chosen, so the first selection is never skipped as a repeat.
    /// </summary>
    private int m_selectedTabIndex = -1;
    #region Inner Function

    public void SetData(int selectedTabIndex, int selectedProducedId)
    {
        // Create Common Components //
        if (m_topGoodsBar == null)
        {
            // Created only on the first SetData; later calls reuse this bar with the callbacks
            // bound here.
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefeb);
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;

            m_topGoodsBar.SetData(
                UIStringDatas.GetStringData(UIStringDatas.StringData.MakingTitle),
                OnClickCloseButton,
                OnCreateShopDialog,
                RefreshMakingData,
                TopGoodsBarType.NormalType);
        }

        m_selectedProducedID = selectedProducedId;

        CreateMakingDialogs(selectedTabIndex);
    }

    private void CreateMakingDialogs(int selectedIndex)
    {
        var itemProducedTable = ItemProducedTable.GetAllDataByProdecedType();
        string[] tabNameStrings = new string[itemProducedTable.Count];

        foreach (var pair in itemProducedTable)
        {
            // Table positions are 1-based while tab indices are 0-based.
            int tabPosition = pair.Value.position - 1;
            // When the immortality tab is switched off and the ultimate tab is on, the legend
            // entry moves to the last tab; with four entries it lands on index 3.
            if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Production_ImmortalityTab).Value == 0 && LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Production_UltimateTab).Value != 0 && pair.Key == ProducedType.Legend)
            {
                tabPosition = itemProducedTable.Count - 1;
            }

            // A second entry at the same position is logged and skipped, so only the first one
            // gets a tab name and a panel.
            if (tabNameStrings[tabPosition] != null)
            {
                Debug.LogError(string.Format("Duplicate Tab value [{0}]. Check 'Tap' column in ItemProducedTable.csv", tabPosition + 1));
                continue;
            }

            tabNameStrings[tabPosition] = pair.Value.tabNameText;

            // Create MakingDialog
            if (pair.Key == ProducedType.Legend)
            {
                m_makingLegendDialogPos = tabPosition;
                // The legend panel is a single instance created once, but its position is updated
                // on every rebuild.
                if (m_makingLegendDialog == null)
                {
                    m_makingLegendDialog = CreateMakingLegendItemDialog();
                }
            }
            else
            {
                // Stack panels are keyed by tab position and kept across calls, so a rebuild only
                // adds panels for positions that are new.
                if (!m_makingItemDialogs.ContainsKey(tabPosition))
                {
                    var mailDialogComponent = CreateMakingStackItemDialog(pair.Key);
                    m_makingItemDialogs.Add(tabPosition, mailDialogComponent);
                }
            }
        }

        SetTabButton(selectedIndex, tabNameStrings);
    }

		/// <summary>
		/// Each call keeps a single OnTabSelected handler; setting selectedTabbuttonIndex afterwards
		/// triggers the first OnClickTabButton.
		/// </summary>
		private void SetTabButton(int selectedIndex, params string[] tabNameStrings )
		{
			m_tabContainer.SetTabbuttonText(tabNameStrings, false, true);
			m_tabContainer.OnTabSelected -= OnClickTabButton;
			m_tabContainer.OnTabSelected += OnClickTabButton;
			m_tabContainer.selectedTabbuttonIndex = selectedIndex;
		}

    /// <summary>
    /// Instantiates the legend panel inactive under this dialog, or returns null when the prefab is
    /// not assigned.
    /// </summary>
    private MakingLegendItemDialog CreateMakingLegendItemDialog()
    {
        if (m_makingLegendItemDialogPrefab == null)
        {
            Util.DevLog("프리팹 연결 오류 : MakingLegendItemDialog");
            return null;
        }

        var dialog = Instantiate(m_makingLegendItemDialogPrefab);
        dialog.transform.parent = transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        dialog.gameObject.SetActive(false);

        return dialog;
    }

    private MakingStackItemDialog CreateMakingStackItemDialog(ProducedType producedType)
    {
        if (m_makingStackItemDialogPrefab == null)
        {
            Util.DevLog("프리팹 연결 오류 : MakingStackItemDialog");
            return null;
        }

        MakingStackItemDialog dialog = Instantiate(m_makingStackItemDialogPrefab);
        dialog.transform.parent = transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        // The panel gets its production type and shares this dialog's notice label.
        dialog.m_producedType = producedType;
        dialog.m_noticeLabel = m_noticeLabel;

        dialog.gameObject.SetActive(false);

        return dialog;
    }

    #endregion

    #region Event Function

    #region On Click Event

    /// <summary>
    /// Shows only the panel whose position matches the chosen tab and loads its data. Choosing the
    /// tab that is already selected returns early without reloading.
    /// </summary>
    private void OnClickTabButton(int index)
    {
        if (m_selectedTabIndex == index)
        {
            return;
        }

        m_selectedTabIndex = index;

        // The legend panel is toggled only while the ultimate-tab setting is nonzero.
        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Production_UltimateTab).Value != 0)
        {
            m_makingLegendDialog.gameObject.SetActive(index == m_makingLegendDialogPos);
            if (index == m_makingLegendDialogPos)
            {
                m_makingLegendDialog.SetData();
            }
        }

        foreach (var pair in m_makingItemDialogs)
        {
            pair.Value.gameObject.SetActive(pair.Key == index);
            if (pair.Key == index)
            {
                // The preselected id is used up by the first stack panel shown, so later tab
                // switches open without a preselection.
                pair.Value.SetData(m_selectedProducedID);
                m_selectedProducedID = -1;
            }
        }
    }

    public void OnClickHelpButton()
    {
        Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Craft, SubHelpType.Help_Craft_1);
    }

    private void OnCreateShopDialog(int index)
    {
        // The shop is given RefreshMakingData as its callback, which targets the panel on the
        // selected tab.
        Engine.Instance.UIContainer.CreateShopDialog(ShopType.Normal, index, RefreshMakingData);
    }

    private void RefreshMakingData()
    {
        var actoin = GetRefreshAction();

        if (actoin != null) { actoin(); }
    }

    /// <summary>
    /// Returns the refresh method of the panel on the selected tab, checking stack panels before
    /// the legend position. It returns null when neither matches, and RefreshMakingData then does
    /// nothing.
    /// </summary>
    private Action GetRefreshAction()
    {
        if (m_makingItemDialogs.ContainsKey(m_selectedTabIndex))
        {
            return m_makingItemDialogs[m_selectedTabIndex].RefreshMakingItemDatas;
        }
        else if(m_makingLegendDialogPos == m_selectedTabIndex)
        {
            return m_makingLegendDialog.RefreshData;
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Closes the dialog by calling the base fade-out with a zero argument.
    /// </summary>
    private void OnClickCloseButton()
    {
        fadeOutEffect(0f);
    }
    #endregion
}
