using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>The choice of a stage: opens the room dialog of that map.</summary>
public class SelectWorldAction : IContentsLogic
{
	public override void Initialize()
	{
	}

	public override void Release()
	{
	}

	/// <summary>
	/// In the village the room dialog also offers the inventory and the world map it came from.
	/// The room shows the sweep tickets (left, their maximum and the paid sweeps so far), asked of
	/// the server first.
	/// </summary>
	public void OnSelect(MapID mapID)
	{
		UIContainer ui = Engine.Instance.UIContainer;
		bool onVillage = ui.HudScene is VillageHUDScene;
		Action<Action> onInventory = null;
		if (onVillage)
			onInventory = onDispose => ui.CreateInventoryDialog(null, onDispose);
		WorldMapDialog worldMap = ui.GetWorldMapDialog();
		var boomerang = new PacketBoomerangForGameServer<ExtinctStageCheckRequestPacket, ExtinctStageCheckConfirmPacket>(new ExtinctStageCheckRequestPacket());
		ui.StartCoroutine(boomerang.Go(ui, received => ui.CreateRoomDialog(onVillage, mapID, null, onInventory, worldMap,
			received.RemainTicketCount, received.MaxTicketCount, received.AccumulatedGemUseCount)));
	}
}
