using System;
using UnityEngine;

/// <summary>
/// Tells that battle tickets are lacking (type: pass tickets or battle tickets) or that the items
/// must be moved to storage first; the confirm button runs OnConfirm.
/// </summary>
public class PassTicketNoticeDialog : DialogComponent
{
	public GameObject m_passTicketText;
	public GameObject m_battleTicketText;
	public GameObject m_storageMoveText;
	public UIButton m_confirmButton;

	public Action OnConfirm;

	public void SetData(bool type)
	{
		gameObject.SetActive(true);
		m_passTicketText.SetActive(type);
		m_battleTicketText.SetActive(!type);
		m_storageMoveText.SetActive(false);
	}

	public void SetStorageMoveData()
	{
		gameObject.SetActive(true);
		m_passTicketText.SetActive(false);
		m_battleTicketText.SetActive(false);
		m_storageMoveText.SetActive(true);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject && OnConfirm != null)
		{
			OnConfirm();
		}
		gameObject.SetActive(false);
	}
}
