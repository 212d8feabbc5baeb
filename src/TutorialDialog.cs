using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// One step of the tutorial guide: the guide's portrait, title and text in a bubble, a highlight
/// over the part of the screen being explained, and a pointer. A click (or the end of the step's
/// time) asks nextFlow to go on; the skip buttons skip the step or the whole guide.
/// </summary>
public class TutorialDialog : DialogComponent
{
	public UISprite m_npcSprite;
	public UILabel m_titleLabel;
	public UILabel m_dialogLabel;
	public UIWidget m_bubble;
	public UIWidget m_mask;
	public GameObject m_pointer;
	public UIButton m_skipButton;
	public UIButton m_skipAllButton;
	public UIButton m_jumpMapButton;

	public Action OnSkip;
	public Action OnSkipAll;

	/// <summary>
	/// While set, the battle is halted as long as the step is shown.
	/// </summary>
	public bool SetLockHalt
	{
		set
		{
			if (value && m_haltHandle == null)
			{
				m_haltHandle = Engine.Instance.BattleHalt.LockHalt();
			}
			else if (!value)
			{
				UnlockHalt();
			}
		}
	}

	Handle m_haltHandle;
	Func<bool> m_nextFlow;
	Func<bool> m_jumpMap;
	float m_remainTime = -1f;
	bool m_useOnlyRemainTime;
	bool m_paused;

	public void SetData(TutorialGuideInfo info, Func<bool> nextFlow, Func<bool> jumpMap, Action onSkip, Action onSkipAll)
	{
		SetData(info.GuideStepType, info.NpcSprite, info.TitleText, info.DialogText, info.MaskEnable, info.MaskCenter, info.MaskSize,
			info.Anchor, info.MaskShape, info.MaskBorder, info.BubbleDirection, info.RemainTime, info.UseOnlyRemainTime,
			info.Pause, info.SkipEnabled, info.ShowPointer, info.PointerAngle, nextFlow, jumpMap, onSkip, onSkipAll);
	}

	/// <summary>
	/// remainTime is the step's time in seconds (0 or less for none); with useOnlyRemainTime only
	/// the time ends the step, not a click.
	/// </summary>
	public void SetData(TutorialGuideInfo.GuideType guideStepType, string npcSprite, string titleText, string dialogText, bool maskEnable,
		Vector2 maskCenter, Vector2 maskSize,
		TutorialGuideInfo.AnchorType anchor, TutorialGuideInfo.MaskShapeType maskShape, TutorialGuideInfo.MaskBorderType maskBorder, TutorialGuideInfo.BubbleDirectionType bubbleDirection,
		int remainTime, bool useOnlyRemainTime, bool pause, bool skipEnabled, bool showPointer, int pointerAngle,
		Func<bool> nextFlow, Func<bool> jumpMap, Action onSkip, Action onSkipAll)
	{
		gameObject.SetActive(true);
		m_npcSprite.spriteName = npcSprite;
		m_titleLabel.text = titleText;
		m_dialogLabel.text = dialogText;

		m_mask.gameObject.SetActive(maskEnable);
		m_mask.transform.localPosition = new Vector3(maskCenter.x, maskCenter.y, 0f);
		m_mask.SetDimensions((int)maskSize.x, (int)maskSize.y);

		m_pointer.SetActive(showPointer);
		m_pointer.transform.localPosition = m_mask.transform.localPosition;
		m_pointer.transform.localRotation = Quaternion.Euler(0f, 0f, pointerAngle);

		m_skipButton.gameObject.SetActive(skipEnabled);
		m_skipAllButton.gameObject.SetActive(skipEnabled);
		m_jumpMapButton.gameObject.SetActive(jumpMap != null);

		m_nextFlow = nextFlow;
		m_jumpMap = jumpMap;
		OnSkip = onSkip;
		OnSkipAll = onSkipAll;
		m_remainTime = remainTime > 0 ? remainTime : -1f;
		m_useOnlyRemainTime = useOnlyRemainTime;

		if (pause != m_paused)
		{
			m_paused = pause;
			Engine.Instance.IsPaused = pause;
		}
	}

	void Update()
	{
		if (m_remainTime < 0f)
		{
			return;
		}
		m_remainTime -= Engine.Instance.UnscaledDeltaTime;
		if (m_remainTime <= 0f)
		{
			m_remainTime = -1f;
			Next();
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_skipButton.gameObject)
		{
			if (OnSkip != null)
			{
				OnSkip();
			}
		}
		else if (target == m_skipAllButton.gameObject)
		{
			if (OnSkipAll != null)
			{
				OnSkipAll();
			}
		}
		else if (target == m_jumpMapButton.gameObject)
		{
			if (m_jumpMap != null)
			{
				m_jumpMap();
			}
		}
		else if (!m_useOnlyRemainTime)
		{
			Next();
		}
	}

	void Next()
	{
		if (m_nextFlow != null)
		{
			m_nextFlow();
		}
	}

	void UnlockHalt()
	{
		if (m_haltHandle != null)
		{
			Engine.Instance.BattleHalt.UnlockHalt(m_haltHandle);
			m_haltHandle = null;
		}
	}

	protected override void DisposeImplement()
	{
		UnlockHalt();
		if (m_paused)
		{
			Engine.Instance.IsPaused = false;
		}
		base.DisposeImplement();
	}
}
