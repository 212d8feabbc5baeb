/*
 * Announces a newly opened stage group: its stage range, its quest and, when the current map leads
 * to one, an elite stage. SetData fills the labels and blocks closing for two seconds.
 * OnClickClose runs the caller's callback and fades the dialog out.
 */
using System.Collections;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using UnityEngine;

public class NewStageDialog : DialogComponent
{
    private const float m_enabledButtonSec = 2f;

    public UILabel m_titleLabel;
    public UIButton m_closeButton;
    public UILabel m_clickMessageLabel;

    [Header("일반 스테이지 오픈")]
    public UILabel m_openStageLabel;
    public UILabel m_openStageDescLabel;

    [Header("퀘스트 오픈")]
    public UILabel m_openQuestLabel;
    public UILabel m_openQuestDescLabel;

    [Header("정예스테이지 오픈")]
    public GameObject m_openEliteStageObject;
    public UILabel m_openEliteStageLabel;
    public UILabel m_openEliteStageDescLabel;
    public UIGrid m_uiGrid;
    public Transform m_topIconTransform; 
    public Vector3 m_topIconTransformPosition; 
    public Transform m_bottomLightTransform; 
    public Vector3 m_lightTransformPosition; 

    private int m_openStage;
    private System.Action OnCloseEvent;

    public void SetData(int openStage, System.Action closeEvent)
    {
        m_openStage = openStage;
        OnCloseEvent = closeEvent;

        SetLabels();

        StartCoroutine("SetBackgroundClickEvet");
    }

    private void SetLabels()
    {
        // First stage number of the group, at ten stages per group: openStage 3 gives 21, shown as
        // the range 21 to 30.
        int openStageInt = (m_openStage - 1) * 10 + 1;

        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OpenNewStage, WorldMapCategorySelector.CategoryToDisplayInt(m_openStage));

        m_openStageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NewStage);
        m_openStageDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NewStageDesc, openStageInt, openStageInt + 9);

        m_openQuestLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NewQuest);
        m_openQuestDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NewQuestDesc, m_openStage);

        if (IsOpenEliteStage())
        {
            // The elite object is activated first because SetRepositionObject does nothing while
            // it is inactive; the grid is repositioned after the layout change.
            m_openEliteStageObject.SetActive(true);
            m_openEliteStageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.EliteStageStringInfo);
            m_openEliteStageDescLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NewEliteStageOpen);
            SetRepositionObject();
            m_uiGrid.Reposition();
        }

        m_clickMessageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TouchScreen);
    }

    private void SetRepositionObject()
    {
        // Leaves the positions unchanged when no elite stage is shown.
        if (!m_openEliteStageObject.activeSelf) return;

        m_bottomLightTransform.localPosition = m_lightTransformPosition;
        m_topIconTransform.localPosition = m_topIconTransformPosition;
    }

    private bool IsOpenEliteStage()
    {
        MapID mapId = Engine.Instance.MapID;
        MapID[] nextMapIds = MapTable.GetNextMapIds(mapId);
        for (int i = 0; i < nextMapIds.Length; i++)
        {
            MapTable.MapInfo mapInfo = MapTable.Get(nextMapIds[i]);
            // Returns false at the first next map missing from the table, even if a later one is
            // elite.
            if (mapInfo == null) return false;

            if (mapInfo.MapType == MapType.EliteNormal)
            {
                return true;
            }

        }

        return false;
    }

    private IEnumerator SetBackgroundClickEvet()
    {
        // Closing is blocked and the hint hidden for m_enabledButtonSec seconds, measured in
        // scaled game time.
        m_closeButton.enabled = false;
        m_clickMessageLabel.gameObject.SetActive(false);

        yield return new WaitForSeconds(m_enabledButtonSec);

        m_closeButton.enabled = true;
        m_clickMessageLabel.gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        if (OnCloseEvent != null)
        {
            // The caller's callback runs before the fade starts.
            OnCloseEvent();
        }

        fadeOutEffect(0f);
    }
}
