using UnityEngine;
using Assets.Script.Engine;
using System;

public class TooltipRenderer : DialogComponent
{
    /// <summary>
    /// 화살표 위치 조정
    /// </summary>
    private const int FixArrowPosition = 4;

    public UILabel m_uiLabel;
    public GameObject m_leftArrow;
    public GameObject m_rightArrow;
    public GameObject m_centerArrow;

    /// <summary>
    /// 다이얼로그 박스의 앵커로 움직이게 됨
    /// </summary>
    public GameObject m_container;
    public GameObject m_modalObject;

    /// <summary>
    /// 남은 시간 표시 형태로 refresh하기 위해서 저장함
    /// </summary>
    private String m_desc;

    /// <summary>
    /// 툴팁 셋팅
    /// </summary>
    /// <param name="desc">설명</param>
    /// <param name="xPos">기준 X</param>
    /// <param name="yPos">기준 Y</param>
    /// <param name="arrowEnabled">화살표 표시 여부</param>
    /// <param name="modalEnabled">모달 표시 여부</param>
    public void SetData(String desc, int xPos, int yPos, Boolean arrowEnabled, Boolean modalEnabled, Single interpoationTime)
    {
        m_leftArrow.SetActive(false);
        m_rightArrow.SetActive(false);
        m_centerArrow.SetActive(false);
        m_modalObject.SetActive(modalEnabled);

        // Saved separately from the label so RefreshText can rebuild the text without stacking old
        // time strings.
        m_desc = desc;
        m_uiLabel.text = desc;

        m_container.transform.localPosition = new Vector3(xPos, yPos, 0);

        PivotChange(arrowEnabled);

        // A time of 0 means no auto fade; any other value restarts the alpha tween, fades out over
        // that time and unlocks the dialog.
        if (interpoationTime != 0)
        {
            base.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            fadeOutEffect(interpoationTime);
            UnLock();
        }
    }

    public override void DisposeDialog()
    {
        base.DisposeDialog();
    }

    public void SetPanelDepth(int currentDepth)
    {
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        panel.depth = currentDepth;
    }

    /// <summary>
    /// 시간이 지날떄마다 텍스트를 다시 Refresh할 수 있음
    /// </summary>
    public void RefreshText(String remainTimeStr)
    {
        // The remaining time goes on its own line above the description saved in SetData.
        m_uiLabel.text = remainTimeStr + "\n" + m_desc;
    }

    /// <summary>
    /// 기준점 보정, 잘림 방지
    /// </summary>
    private void PivotChange(Boolean arrowEnabled)
    {
        // 30 is padding added to the label width before halving, e.g. a 200-wide label gives
        // halfWidth 115.
        float halfWidth = (m_uiLabel.width + 30) / 2f;
        // An x of exactly 0 counts as the left side (-1).
        int xMinusValue = m_container.transform.localPosition.x > 0 ? 1 : -1;
        float currentPosition = Math.Abs(m_container.transform.localPosition.x);
        float currentXPosition = currentPosition >= 0 ? halfWidth + currentPosition : -halfWidth + currentPosition;
        // Compares against half the UIRoot manual width, the screen edge in the same local units.
        int maxXPosition = currentPosition >= 0 ? Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2 : -Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2;

        // When the box's far edge would pass the screen edge, the container is pulled back inward
        // and a side arrow is used instead of the center arrow.
        if (currentXPosition >= maxXPosition)
        {
            // Here halfWidth drops the padding; integer division of the label width truncates odd
            // widths.
            halfWidth = m_uiLabel.width / 2;
            // 앵커의 좌표 변경, 뒤집혔기 때문에 현재 포지션에서 기본 반지름을 빼고 다시 더해줌
            m_container.transform.localPosition = new Vector3((currentPosition - halfWidth + FixArrowPosition) * xMinusValue, m_container.transform.localPosition.y, 0);

            // 가운데 정렬에서 다이얼로그 화면을 넘어갈 경우
            if (!arrowEnabled)
            {
                return;
            }

            if (xMinusValue < 0)
            {
                m_leftArrow.SetActive(true);
            }
            else
            {
                m_rightArrow.SetActive(true);
            }
        }
        else
        {
            // 가운데 정렬에서 다이얼로그 화면을 넘어가지 않을 경우
            if (!arrowEnabled)
            {
                return;
            }

            m_centerArrow.SetActive(true);
        }
    }

    public void OnButtonClick()
    {
        // 버튼을 누를 경우 사라지게 만듬(버튼 이펙트 주기)
        fadeOutEffect(0);
    }
}
