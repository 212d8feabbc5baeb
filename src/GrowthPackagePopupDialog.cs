/*
 * Lists the base growth package missions, with one renderer row per mission under a grid.
 * Invalidate reloads the table data and rebinds the rows. It runs on Start and whenever the
 * mission manager raises OnMissionsUpdated, which the dialog listens to only while enabled. A
 * row's receive click sends a growth package reward request for that row's mission ID.
 */
using System.Collections;
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;

public class GrowthPackagePopupDialog : DialogComponent
{
    /// <summary>
    /// Spawned rows are named with this prefix followed by their index.
    /// </summary>
    public const string RENDERER_PREFIX = "FreeDatas";

    [SerializeField] private UITextureLoaderFromAssetBundle m_backGroundTexture;
    [SerializeField]
    private UIButton m_closeButton;

    [SerializeField]
    private UIPanel m_freeChargeScrollViewPanel;
    [SerializeField]
    private UIGrid m_freeChargeGrid;
    [SerializeField]
    private UIScrollView m_scrollView;
    [SerializeField]
    private GrowthPackageItemRenderer m_freeRendererPrefab;

    [SerializeField]
    private GrowthPackageType m_targetType;

    [SerializeField]
    private string m_backGroundTextureName = "Event_PackageBG";

    private MissionGrowthPackageInfo[] m_freeDatas;

    protected override void OnEnable()
    {
        base.OnEnable();
        Engine.Instance.MissionManager.OnMissionsUpdated += Invalidate;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Engine.Instance.MissionManager.OnMissionsUpdated -= Invalidate;
    }

    /// <summary>
    /// Start runs as a coroutine. After the first bind it waits four frames and then resets the
    /// scroll view a second time.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();
        Invalidate();
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        m_scrollView.ResetPosition();

    }

    [ContextMenu("Execute")]
    void Invalidate()
    {
        m_backGroundTexture.SetTextureName(m_backGroundTextureName);
        m_freeDatas = MissionTable.GetMissionGrowthPackage(GrowthPackageType.Base);
        
        SetRenderers(GrowthPackageType.Base, m_freeDatas);
        m_scrollView.ResetPosition();
    }

    void SetRenderers(GrowthPackageType type, MissionGrowthPackageInfo[] datas)
    {
        var rendererPrefab = m_freeRendererPrefab;
        var rendererParent = m_freeChargeGrid.transform;

        // New rows are created only beyond the current child count, so repeated calls reuse
        // existing rows. Extra children are left unchanged when the data shrinks.
        for (int i = rendererParent.childCount; i < datas.Length; ++i)
        {
            var renderer = Instantiate(rendererPrefab);
            var t = renderer.transform;
            // Example: the fourth new row is named FreeDatas3.
            renderer.name = RENDERER_PREFIX + i;
            t.parent = rendererParent;
            t.localScale = Vector3.one;

            // Only newly created rows are given the callback; reused rows keep the one set when
            // they were created.
            renderer.OnReceive = FreeRewardReceive;
        }

        for (int i = 0; i < datas.Length; ++i)
        {
            // Every grid child up to datas.Length must carry a GrowthPackageItemRenderer.
            var renderer = rendererParent.GetChild(i).GetComponent<GrowthPackageItemRenderer>();
            renderer.SetData(i, datas[i]);
        }
    }

    void FreeRewardReceive(int index)
    {
        MissionRewardAction missionRewardAction = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
        // The index refers to m_freeDatas, which Invalidate sets before the rows are bound.
        missionRewardAction.OnRequestToServer(MissionType.MISSION_TYPE_GROWTH_PACKAGE, m_freeDatas[index].ID);
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == m_closeButton.gameObject)
        {
            this.fadeOutEffect(0f);
        }
    }
}
