using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Renames the account (knightage) with a rename ticket from the mailbox; a confirmed rename
/// reloads the booting scene, and OnComfirm gets the mail that held the ticket.
/// </summary>
public class UserNameChangeDialog : DialogComponent
{
	public UIInput m_nameInput;
	public UIButton m_confirmButton;
	public UIButton m_cancelButton;

	public Action<long> OnComfirm;

	int m_mailNo;

	/// <summary>
	/// id is the mail number of the rename ticket.
	/// </summary>
	public void SetData(int id)
	{
		m_mailNo = id;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_cancelButton.gameObject)
		{
			fadeOutEffect(0f);
		}
		else if (target == m_confirmButton.gameObject)
		{
			UserNameChangeRequestPacket packet = new UserNameChangeRequestPacket();
			packet.ChangedName = m_nameInput.value;
			packet.MailNO = m_mailNo;
			var request = new PacketBoomerangForGameServer<UserNameChangeRequestPacket, UserNameChangeConfirmPacket>(packet);
			StartCoroutine(request.Go(this, OnUserNameChangeConfirm));
		}
	}

	void OnUserNameChangeConfirm(UserNameChangeConfirmPacket packet)
	{
		if (!packet.IsSuccess)
		{
			return;
		}
		if (OnComfirm != null)
		{
			OnComfirm(m_mailNo);
		}
		Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterNameSuccess), AssetBundleUtil.LoadBootingScene);
		fadeOutEffect(0f);
	}
}
