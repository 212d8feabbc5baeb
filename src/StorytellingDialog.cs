/*
 * Shows a story text after a delay and fades itself out once an unscaled-time countdown passes
 * zero. A second countdown enables the button and shows the info label. Clicking the button
 * activates every stored event socket with the player and the clicked object, then fades the
 * dialog out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;

public class StorytellingDialog : DialogComponent
{
	public UILabel		m_storytellingLabel;
	public UILabel		m_informationLabel;
	public UIButton		m_dialogButton;

	private EventReceiveSocket[] m_eventReceiveSockets;

	private float		m_buttonShowDelayTime;
	
	private bool		m_isStart = false;
	public float		m_interpolationTime = 3.5f;
	
	void Update()
	{
		if (m_isStart == false)
			return;
		
		m_interpolationTime -= Engine.Instance.UnscaledDeltaTime;

		if (m_interpolationTime < 0f)
		{
			fadeOutEffect(0f);
		}

		//보상 아이템 버튼 출력 딜레이

		if (m_buttonShowDelayTime <= 0f)
			return;

		// A buttonShowTime of zero or less leaves the collider disabled and the info label hidden,
		// because the early return above skips this block. With 2, the button turns on after two
		// unscaled seconds, and the timer is then zeroed so this fires once.
		m_buttonShowDelayTime -= Engine.Instance.UnscaledDeltaTime;
		if (m_buttonShowDelayTime <= 0f)
		{
			ShowButtonEvent();
			m_buttonShowDelayTime = 0f;
		}

	}

	#region Dialog 데이터 & 종료 

	private void ShowButtonEvent()
	{
		var bc = m_dialogButton.GetComponent<BoxCollider>();
		bc.enabled = true;

		m_informationLabel.gameObject.SetActive(true);
	}

	public void SetData(string data, float interpolationTime, float delay, float buttonShowTime = 0f, string showInfo = "", EventReceiveSocket[] targets = null)
	{
		StartCoroutine(SetTextWithDelay(data, delay));
		m_interpolationTime = interpolationTime;
		m_isStart = true;
		SetFadeOutTime(1.5f);

		m_informationLabel.text = showInfo;
		m_informationLabel.gameObject.SetActive(false);

		if (targets != null)
		{
			// A null targets argument keeps any sockets stored by a previous call.
			m_eventReceiveSockets = targets;
		}
		
		m_buttonShowDelayTime = buttonShowTime;
		var bc = m_dialogButton.GetComponent<BoxCollider>();
		bc.enabled = false;
	}

	private IEnumerator SetTextWithDelay(string dataText, float delay)
	{
		yield return new WaitForSeconds(delay);
		m_storytellingLabel.text = dataText;
	}


	public void OnButtonClick(GameObject target)
	{
		if (m_eventReceiveSockets == null)
			return;

		for (int i = 0; i < m_eventReceiveSockets.Length; i++)
		{
			m_eventReceiveSockets[i].Activate(Engine.Instance.Player, target);
		}

		fadeOutEffect(0f);

	}

	public override void DisposeDialog()
	{

	}

	#endregion
}
