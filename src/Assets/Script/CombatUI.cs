using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The combat screen of a battle scene: its HUD, the room name shown at the start, and the
	/// result shown at the end (the player walks onto the clear mark, the result camera plays
	/// and the result dialog opens).
	/// </summary>
	public class CombatUI
	{
		private bool m_disabled;
		private CombatButtonHandler m_buttonHandler;

		/// <summary>
		/// The HUD's pause menu ends the game through onEndGame or gives up to the village; once the
		/// player is there, the HUD's buttons drive it.
		/// </summary>
		public CombatUI(Action onEndGame, BattleLogicScript logic)
		{
			// The HUD shows from here on (a party's or a match's once its waiting room is over).
			CombatHUDScene hud = Engine.Engine.Instance.UIContainer.gameObject.GetComponentInChildren<CombatHUDScene>(true);
			if (hud == null)
				return;
			hud.gameObject.SetActive(true);
			hud.OnEndGame = onEndGame;
			hud.OnGoToVillage = GiveUpAndGotoVillage;
		}

		/// <summary>Raised when the player gives up the battle to go back to the village.</summary>
		public event Action OnGiveUpAndReserveGotoVillage;

		public CombatHUDScene CombatHUDScene
		{
			get
			{
				if (m_disabled || Engine.Engine.Instance.UIContainer == null)
					return null;
				return Engine.Engine.Instance.UIContainer.CombatHUDScene;
			}
		}

		public bool IsResult { get; private set; }

		public void GiveUpAndGotoVillage()
		{
			if (OnGiveUpAndReserveGotoVillage != null)
				OnGiveUpAndReserveGotoVillage();
		}

		public void Update()
		{
			if (m_buttonHandler != null && CombatHUDScene != null)
				m_buttonHandler.Update();
		}

		/// <summary>The HUD goes away (a result screen of its own takes over).</summary>
		public void Disable()
		{
			m_disabled = true;
		}

		public void OnPlayerCreated()
		{
			if (CombatHUDScene != null && !Util.IsNull(Engine.Engine.Instance.Player))
			{
				CombatHUDScene.SetHPGauge(Engine.Engine.Instance.Player.HpRate);
				m_buttonHandler = new CombatButtonHandler(CombatHUDScene);
			}
		}

		/// <summary>The name of the room's map, shown for a moment at the start.</summary>
		public static void CreateRoomNameDisplay()
		{
			Engine.Engine.Instance.UIContainer.CreateNotice(false, MapTable.Get(Engine.Engine.Instance.MapID) != null ? MapTable.Get(Engine.Engine.Instance.MapID).DisplayName : string.Empty,
				null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
		}

		public void ShowResult(ItemTableID[] rewardItems, StackInventoryItem[] rewardStackItems, BattleResultType battleResultType, string playTime,
			Exp exp, int gold, bool showResetButton, DummyTargetScript stageClearTarget, bool disableNavMeshWhenClear, int resultStageNumber,
			Action onRevival, Action onExit, Action onGiveUpTransactionUnLock, GachaResult gachaResults, bool enableResultCameraLight,
			float resultCameraLightIntensity, bool applyCameraLightToBg, bool showNewNoticePopup)
		{
			IsResult = true;
			Engine.Engine.Instance.GotoResultTarget(stageClearTarget, disableNavMeshWhenClear, Engine.Engine.Instance.Player);
			Engine.Engine.Instance.PlayResultCameraAnimation(battleResultType, CameraAnimationCasting.All, enableResultCameraLight, resultCameraLightIntensity, applyCameraLightToBg);
			string result = UIStringDatas.GetStringData(battleResultType == BattleResultType.Win ? UIStringDatas.StringData.ResultWin : UIStringDatas.StringData.ResultLose);
			int deaths = Engine.Engine.Instance.CombatRecorder.MyTeamDeadCount;
			int kills = Engine.Engine.Instance.CombatRecorder.CatchMonsterCount;
			// The items picked up in the battle, then the stage's reward items and stacks.
			System.Collections.Generic.List<GachaResult> rewards = new System.Collections.Generic.List<GachaResult>(Engine.Engine.Instance.CombatRecorder.GetItems);
			foreach (ItemTableID item in rewardItems ?? new ItemTableID[0])
				rewards.Add(new GachaResult { GachaType = GachaType.Item, Value = item.RawValue, StackCount = 1 });
			foreach (StackInventoryItem stack in rewardStackItems ?? new StackInventoryItem[0])
				rewards.Add(new GachaResult { GachaType = GachaType.Stack_Item, Value = stack.StackItemTableID.RawValue, StackCount = stack.Count });
			// Its world map button goes back to the village, which opens the world map (at the category the result set).
			Engine.Engine.Instance.UIContainer.CombatHUDScene.OnOpenWorldMap = _ =>
			{
				Engine.Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo(DialogOpener.DialogOpenerType.WorldMap);
				onExit();
			};
			Engine.Engine.Instance.UIContainer.CreateResultDialog(result, resultStageNumber, playTime, deaths.ToString(), kills.ToString(), exp, gold,
				showResetButton && battleResultType == BattleResultType.Dead, onRevival, onExit, rewards.ToArray(), gachaResults, showNewNoticePopup);
			if (onGiveUpTransactionUnLock != null)
				onGiveUpTransactionUnLock();
		}
	}
}
