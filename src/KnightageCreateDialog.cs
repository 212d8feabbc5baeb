/*
 * Collects a knightage name, has the server check it, and only then lets the player confirm.
 * Submitting the input starts a name-check coroutine whose result either enables the create button
 * or keeps it disabled. Pressing create shows the confirmation object with the name and hands the
 * name to OnPushConfirm.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

public class KnightageCreateDialog : MonoBehaviour
{
	public UIButton m_confirmButton;
	public UILabel m_titleLabel;
	public UILabel m_mainInfoLabel;
	public UILabel m_resultLabel;
	public UILabel m_createConditionCheckLabel;
	public UILabel m_agreeLabel;
	public UILabel m_confirmObjectLabel;
	public UIInput m_inputLabel;
	public UILabel m_confirmButtonLabel;
	public GameObject m_confirmObject;

	public Action<string> OnPushConfirm;

	void Start()
	{
		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CreateKnightage);

		m_mainInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CreateKnightageInfo);
		m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.InputKnightageName);
		m_createConditionCheckLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CreateKnightageConditionCheck);
		m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Create);
		m_agreeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AgreeCreateKightage);

		// Stays disabled until a name check returns ErrorCode.None.
		m_confirmButton.isEnabled = false;
	}

	public void UIInputSummit()
	{
		CheckConfirm();
	}

	public void UIInputChange()
	{
	}

	void CheckConfirm()
	{
		// Disabling first stops a previously accepted name from being confirmed while the new one
		// is being checked.
		m_confirmButton.isEnabled = false;

		Util.DevLog("변경");
		StartCoroutine(Engine.Instance.KnightageNameCheck( m_inputLabel.value , OnNameCheckResult));
	}

	void OnNameCheckResult(int resultKey)
	{
		// Any other result keeps the button off and shows the error table text for that key in a
		// notice.
		if (resultKey == (int)ErrorCode.None)
		{
			m_confirmButton.isEnabled = true;
			m_resultLabel.text = string.Empty;
		}
		else
		{
			m_confirmButton.isEnabled = false;
			Engine.Instance.UIContainer.CreateNoticeDialog(
				0,
				UIStringDatas.GetStringData(UIStringDatas.StringData.MainNotice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.EnterBtn),
				ErrorTable.Get(resultKey),
				null,
				-1f,
				string.Empty,
				true,
				false,
				false);

			return;
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject)
		{
			m_confirmObject.SetActive(true);

			m_confirmObjectLabel.text = m_inputLabel.value + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.Knightage);
			
			// The name is read again from the input here, so the caller gets the field's current
			// value.
			OnPushConfirm(m_inputLabel.value);
		}
	}
}
