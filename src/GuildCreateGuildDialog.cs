using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// The guild creation window: the new guild's name and the create button (the guild takes in
/// whoever asks to join until its admin says otherwise). Once the guild is made, the player goes
/// to the village as its master and the guild map opens. Any other button closes it.
/// </summary>
public class GuildCreateGuildDialog : DialogComponent
{
	public UIInput m_guildNameInput;
	public UIButton m_createButton;

	public void OnButtonClick(GameObject target)
	{
		if (target != m_createButton.gameObject)
		{
			fadeOutEffect(0f);
			return;
		}
		if (string.IsNullOrEmpty(m_guildNameInput.value))
		{
			Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.PleaseInputName));
			return;
		}
		Engine.Instance.GuildManager.CheckBeforeSendGuildCreateRequestPacket(m_guildNameInput.value, GuildProveMethod.Auto, OnCreated);
	}

	void OnCreated(bool succeeded, GuildCreateRequestPacket sent, GuildCreateConfirmPacket received)
	{
		if (!succeeded)
		{
			return;
		}
		fadeOutEffect();
		Engine.Instance.ServerConnector.UpdateVillageChannel(() =>
		{
			// The map asks for the guild once the village is there: a request of the scene left would go with it.
			Engine.Instance.OnLoadLevelSuccessd = () =>
			{
				Engine.Instance.OnLoadLevelSuccessd = null;
				Engine.Instance.UIContainer.CreateGuildMapDialog();
			};
			Engine.Instance.LoadPeaceLevel("SceneVillage_R", true);
		});
	}
}
