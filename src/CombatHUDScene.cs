/*
 * Runs the in-combat HUD. It spawns popup labels and dialogs from prefabs and passes most calls on
 * to the button script, the top block, or one left block from an array. Awake picks that left
 * block from the engine's combat type; every later call that uses it reads the chosen slot through
 * GetValidCombatHudLeftBlock. Each frame, Update reads the engine's halt and hide flags and
 * changes visibility only when they flip. The game-end, respawn-disabled and battle-zone flags are
 * set once and then block later potion effects, respawn dialogs and the potion-button setup in
 * Start.
 */
using System;
using System.Collections.Generic;
using Assets.Script;
using static Assets.Script.BattleLogicScript;
using Assets.Script.Engine;
using Assets.Script.Logic.Exploration;
using ServerLibrary.Packets;
using UnityEngine;

public class CombatHUDScene : HUDScene
{
	public MoveIndicator moveIndicator;

	public EarnedGoldNoticeLabel m_earnedGoldNoticeLabelPrefab;

	public CountDownComponent _countDownRenderer;

	public CombatNoticeLabel _combatNoticeLabel;

	public BossDirectionDialog _bossDirectionDialog;

	public UILabel m_fpsLabel;

	public GroggyAttackSuccess m_groggyAttackSuccessDialog;

	public LevelUpDirection _levelUpDirection;

	public RespawnDialog respawnDialogPrefab;

	public BuffContainer BuffContainer;

	[Header("Combat HUD 그룹 별 컨테이너")]
	public UISprite leftBlockContainer;

	public GameObject bottomBlockContainer;

	[Header("전투 모드 별 TopLeft Block 배열")]
	public CombatHUDLeftBlockBase[] _CombatHudLeftBlocks;

	[Header("Combat HUD 그룹 별 스크립트")][SerializeField]
	private CombatHUDButtonScript m_combatButtonScript;

	[SerializeField]
	private CombatHUDTopBlock m_combatTopBlock;

	public Action<Action> OnOpenInventory;

	public Action<bool> OnOpenWorldMap;

	public bool forceCheckState;

	private MoveIndicator m_moveIndicator;

	private RespawnDialog m_respawnDialog;

	private bool m_respawnGaugeDisabled;

	private EarnedGoldNoticeLabel m_earnedGoldNoticeLabel;

	private bool m_isBattleZone;

	private bool m_isGameEnd;

	private MapTable.MapInfo m_currentMapInfo;

	private bool playerHasSeenMapmissions;

	private bool m_prevHideInteractiveObjects;

	private FpsManager m_fpsManager;

	private BossDirectionDialog m_bossDirectionDialog;

	private CombatHUDLeftBlockRaid m_leftBlockRaid;

	private LeftBlockType m_selectedLeftBlockType = LeftBlockType.None;

	private Action TagChange;

	private Action TagStrike;

	private bool m_prevShowCharacterMark = true;

	private bool m_prevShowSpeechBubble = true;

	public event Action OnPlayerClick;

	public event Action<NetID> OnPartyMemberClick;

	/// <summary>
	/// Returns true while the button script is interactable. interactionObjectsState sets that flag
	/// on every visibility change.
	/// </summary>
	public bool IsInteractionLock => m_combatButtonScript.IsInteractable;

	public MoveIndicator MoveIndicatorInstance => m_moveIndicator;

	/// <summary>
	/// Order matters: InitializeCombatHUDLeftBlock must set m_selectedLeftBlockType before
	/// DeactivateCombatTargetGameObjects. In Exploration mode that method casts the selected block,
	/// and with no selection it would read whichever block the clamp lands on.
	/// </summary>
	private void Awake()
	{
		CreateMoveIndicator();
		m_combatButtonScript.SetEventButtonState(state: false, null);
		m_fpsManager = new FpsManager(this, Engine.Instance.Camera);
		// FrameStatus is reset to 0 here, so the next line starts the FPS label hidden.
		Config.FrameStatus = 0;
		m_fpsLabel.gameObject.SetActive(Config.FrameStatus == 1);
		InitializeCombatHUDLeftBlock();
		DeactivateCombatTargetGameObjects();
	}

	/// <summary>
	/// Clears the top block's target display. In Exploration it also shows the mission progress bar
	/// again, undoing the hide that SetTargetData applies while a target is shown.
	/// </summary>
	public void DeactivateCombatTargetGameObjects()
	{
		m_combatTopBlock.DeactivateCombatTargetGameObjects();
		if (Engine.Instance.CombatType == CombatType.Exploration)
		{
			(GetValidCombatHudLeftBlock() as CombatHUDLeftBlockExploration).SetActiveMissionProgressBar(isActive: true, isGroggyBuffInArea: false);
		}
	}

	/// <summary>
	/// Runs after Awake, so SetVillageBattleZoneMode must be called before Start to skip the
	/// potion-button setup. The map info cached at the end is what the MidBoss checks in the target
	/// methods read; until Start runs it is null and those checks give false.
	/// </summary>
	private void Start()
	{
		bool flag = Engine.Instance.CombatType == CombatType.Normal || Engine.Instance.CombatType == CombatType.ProofTower;
		if (Engine.Instance.AutoGameMode == AutoGameMode.RepeatCurrentLevel && flag)
		{
			Engine.Instance.UIContainer.CreateAutoPlayProgressDialog();
		}
		if (Engine.Instance.CombatType == CombatType.ProofTower)
		{
			// Shifts the buff row 45 units right in ProofTower mode, keeping its y and z.
			BuffContainer.transform.localPosition = new Vector3(BuffContainer.transform.localPosition.x + 45f, BuffContainer.transform.localPosition.y, BuffContainer.transform.localPosition.z);
		}
		if (!m_isBattleZone)
		{
			m_combatButtonScript.SetActivePotionButtonState();
		}
		m_combatButtonScript.SetSupportSkillButtonState();
		m_currentMapInfo = MapTable.Get(Engine.Instance.MapID);
	}

	/// <summary>
	/// The indicator is parented under the engine's UI root, not under this HUD, so it does not
	/// follow this HUD's transform. It starts disabled until SetMoveIndicatorEnabled turns it on.
	/// </summary>
	private void CreateMoveIndicator()
	{
		m_moveIndicator = UnityEngine.Object.Instantiate(moveIndicator);
		m_moveIndicator.transform.parent = Engine.Instance.UIRoot.transform;
		m_moveIndicator.transform.localScale = Vector3.one;
		m_moveIndicator.transform.localPosition = Vector3.zero;
		m_moveIndicator.Enabled = false;
	}

	/// <summary>
	/// Only the village and whisper chat channels are enabled during combat.
	/// </summary>
	public void InitializeCombatChat()
	{
		ChatType[] enabledChatTypes = new ChatType[2]
		{
			ChatType.Village,
			ChatType.Whisper
		};
		Engine.Instance.UIContainer.InitChat(enabledChatTypes, 1f);
	}

	/// <summary>
	/// Riding swaps in the ride skill icons. Leaving the ride restores the player's class icons
	/// through SetPcJob.
	/// </summary>
	public void IsRideState(bool state)
	{
		if (state)
		{
			m_combatButtonScript.SetSkillIconTexture();
		}
		else
		{
			SetPcJob(Engine.Instance.Player.ClassID);
		}
	}

	public void SetMoveIndicatorEnabled(bool value)
	{
		if (!(m_moveIndicator == null))
		{
			m_moveIndicator.Enabled = value;
		}
	}

	public void setMoveIndicatorPosition(int xPosition, int yPosition, float rotation)
	{
		if (!(m_moveIndicator == null))
		{
			m_moveIndicator.SetRotation(xPosition, yPosition, rotation);
		}
	}

	public void SetFpsData(string value)
	{
		m_fpsLabel.text = value + "\n" + Util.GetTimeStringWithFormat((int)(Engine.Instance.UnscaledTimeSinceLevelLoad - Engine.Instance.UnscaledTimeSinceLevelLoad));
	}

	/// <summary>
	/// Order per frame: FPS sampling, then visibility updates, then hiding the move indicator
	/// whenever interactive UI is hidden, then the button and top-block refreshes.
	/// </summary>
	private void Update()
	{
		m_fpsManager.Update();
		CheckHide();
		if (Engine.Instance.HideInteractiveUI)
		{
			SetMoveIndicatorEnabled(false);
		}
		m_combatButtonScript.UpdateButtonState();
		m_combatTopBlock.UpdateTopBlockData();
	}

	/// <summary>
	/// Works on edges, not levels: containers are shown or hidden only when a flag differs from the
	/// last value stored. Setting forceCheckState reapplies the interactive-object state once even
	/// if the flag did not change. The stored mark and bubble values start at true, so the first
	/// frame with a hide flag set does hide them.
	/// </summary>
	private void CheckHide()
	{
		bool flag = Engine.Instance.UserControlHalt.Halt || Engine.Instance.HideInteractiveUI;
		if (forceCheckState || flag != m_prevHideInteractiveObjects)
		{
			forceCheckState = false;
			interactionObjectsState(!flag);
			m_prevHideInteractiveObjects = flag;
			m_combatButtonScript.SetActivePotionEffect(!flag);
		}
		CreatureMarkContainer cretureMarkContainer = Engine.Instance.UIContainer.GetCretureMarkContainer();
		// While a container is missing, its stored value is left alone, so the current state is
		// applied once the container exists.
		if (!Util.IsNull(cretureMarkContainer))
		{
			bool flag2 = !Engine.Instance.HideCharacterMark.Halt;
			if (flag2 != m_prevShowCharacterMark)
			{
				cretureMarkContainer.SetContainerVisibleMode(flag2, 0f);
				m_prevShowCharacterMark = flag2;
			}
		}
		SpeechBubbleContainers speechBubbleContainers = Engine.Instance.UIContainer.GetSpeechBubbleContainers();
		if (!Util.IsNull(speechBubbleContainers))
		{
			bool flag3 = !Engine.Instance.HideCharacterSpeechBubble.Halt;
			if (flag3 != m_prevShowSpeechBubble)
			{
				speechBubbleContainers.SetContainerVisibleMode(flag3, 0f);
				m_prevShowSpeechBubble = flag3;
			}
		}
	}

	/// <summary>
	/// Any earlier boss dialog is destroyed first, so at most one exists at a time. The name comes
	/// from nameString when useNameStringInstead is true, and otherwise from NameTable by nameID.
	/// </summary>
	public void ShowDirectionDialog(float delayTime, int nameID, float interpolationTime, bool useNameStringInstead, string nameString)
	{
		CloseDirectionDialog();
		m_bossDirectionDialog = UnityEngine.Object.Instantiate(_bossDirectionDialog);
		m_bossDirectionDialog.transform.parent = base.transform;
		m_bossDirectionDialog.transform.localPosition = Vector3.zero;
		m_bossDirectionDialog.transform.localScale = Vector3.one;
		string boosName = string.Empty;
		if (useNameStringInstead)
		{
			boosName = nameString;
		}
		else
		{
			boosName = NameTable.Get(nameID);
		}
		m_bossDirectionDialog.SetData(nameID, boosName, delayTime, interpolationTime);
	}

	public void CloseDirectionDialog()
	{
		if (m_bossDirectionDialog != null)
		{
			UnityEngine.Object.Destroy(m_bossDirectionDialog.gameObject);
			m_bossDirectionDialog = null;
		}
	}

	/// <summary>
	/// Setting m_isGameEnd stops SetHPGauge from creating the potion effect again. Disabling the
	/// respawn gauge makes later setRespawnGauge calls do nothing.
	/// </summary>
	public void CombatHUDSceneEndState()
	{
		m_isGameEnd = true;
		m_combatButtonScript.DestroyPotionEffect();
		DisableRespawnGauge();
		respawnGaugeDestroy();
	}

	public void DisableRespawnGauge()
	{
		m_respawnGaugeDisabled = true;
	}

	/// <summary>
	/// Fades the dialog out with a zero argument and drops the reference. Dropping it also lets the
	/// button script's alpha go back to normal in interactionObjectsState. In FreeForAll and
	/// GuildBattle it shows the joystick that setRespawnGauge hid.
	/// </summary>
	public void respawnGaugeDestroy()
	{
		if (m_respawnDialog != null)
		{
			m_respawnDialog.fadeOutEffect(0f);
			m_respawnDialog = null;
		}
		if (Engine.Instance.CombatType == CombatType.FreeForAll || Engine.Instance.CombatType == CombatType.GuildBattle)
		{
			m_joyStick.gameObject.SetActive(value: true);
			SetButtonVisible(CombatButtonType.VirtualPad, visible: true);
		}
	}

	/// <summary>
	/// Each call creates a new label object. Only the first call in MapMission mode, with a
	/// non-null mission list, adds the mission title and goal texts. For example, three missions
	/// give a three-entry goal array, and ShowMapmissions is hooked to run when the label is
	/// destroyed.
	/// </summary>
	public CombatNoticeLabel setNoticeLabel(string _data, string subTitle = "", float duration = 0.5f)
	{
		CombatNoticeLabel combatNoticeLabel = UnityEngine.Object.Instantiate(_combatNoticeLabel);
		combatNoticeLabel.transform.parent = base.transform;
		combatNoticeLabel.transform.localScale = Vector3.one;
		combatNoticeLabel.transform.localPosition = Vector3.zero;
		string titleKey = null;
		string[] mapmissions = null;
		if (m_selectedLeftBlockType == LeftBlockType.MapMission)
		{
			CombatHUDLeftBlockMission combatHUDLeftBlockMission = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockMission;
			List<CombatHUDLeftBlockMission.AbstractMapmission> list = combatHUDLeftBlockMission.mapmissions;
			// playerHasSeenMapmissions limits the mission popup to one per HUD instance, even if
			// later notices are shown.
			if (!playerHasSeenMapmissions && list != null)
			{
				playerHasSeenMapmissions = true;
				titleKey = combatHUDLeftBlockMission.mapmissionTitle;
				mapmissions = new string[list.Count];
				for (int i = 0; i < list.Count; i++)
				{
					mapmissions[i] = list[i].goalText;
				}
				combatNoticeLabel.OnDestroyDelegate += ShowMapmissions;
			}
		}
		combatNoticeLabel.setData(_data, subTitle, titleKey, mapmissions, duration);
		return combatNoticeLabel;
	}

	private void ShowMapmissions()
	{
		GetValidCombatHudLeftBlock().GetComponent<CombatHUDLeftBlockMission>().ShowMissionStatusLabel(true);
	}

	[Obsolete("The same as setNoticeLabel()")]
	private void setCombatNoticeLabel(string mainTitle, string subTitle = null)
	{
		setNoticeLabel(mainTitle, subTitle, 0.5f);
	}

	/// <summary>
	/// Does nothing while an earlier gold label still exists. Unity's null comparison treats a
	/// destroyed label as null, so a new one can be made once the old one is gone. The label sits
	/// 188 units above the HUD origin.
	/// </summary>
	public void ShowGetGoldNoticeLabel(string data, float interpolationTime)
	{
		if (!(m_earnedGoldNoticeLabel != null))
		{
			m_earnedGoldNoticeLabel = UnityEngine.Object.Instantiate(m_earnedGoldNoticeLabelPrefab);
			m_earnedGoldNoticeLabel.transform.parent = base.transform;
			m_earnedGoldNoticeLabel.transform.localScale = Vector3.one;
			m_earnedGoldNoticeLabel.transform.localPosition = new Vector3(0f, 188f, 0f);
			m_earnedGoldNoticeLabel.SetData(data, interpolationTime);
		}
	}

	/// <summary>
	/// The countdown only gets a parent and unit scale; its position is not reset here.
	/// </summary>
	public void countDownShow(int _value)
	{
		CountDownComponent countDownComponent = UnityEngine.Object.Instantiate(_countDownRenderer);
		countDownComponent.transform.parent = base.transform;
		countDownComponent.transform.localScale = Vector3.one;
		countDownComponent.setData(_value);
	}

	public void PCViewModeButton()
	{
		if (this.OnPlayerClick != null)
		{
			this.OnPlayerClick();
		}
	}

	/// <summary>
	/// PvPLeague and AsyncBattle show the timer in the top block's PvP slot. All other modes pass
	/// it to the selected left block.
	/// </summary>
	public void SetTimer(bool isAscending, string _value)
	{
		if (Engine.Instance.CombatType == CombatType.PvPLeague || Engine.Instance.CombatType == CombatType.AsyncBattle)
		{
			m_combatTopBlock.SetPvpTimer(_value);
		}
		else
		{
			GetValidCombatHudLeftBlock().SetTimer(isAscending, _value);
		}
	}

	/// <summary>
	/// The alpha used for hidden parts is 0.005, not 0, so they go almost fully transparent. Each
	/// combat mode then chooses which containers are deactivated and which only fade. The final
	/// IsInteractable assignment gates OnPauseButtonClick and IsInteractionLock.
	/// </summary>
	private void interactionObjectsState(bool _state)
	{
		float num = (_state ? 1f : 0.005f);
		switch (Engine.Instance.CombatType)
		{
		case CombatType.Defence:
		case CombatType.EliteRaid:
		{
			bool isDead = Engine.Instance.Player.IsDead;
			// In these modes a control halt with UI not hidden deactivates all three containers
			// whatever _state is. When shown, the bottom buttons stay off while the player is
			// dead. When hidden and dead, the left block and gauges stay visible. The joystick is
			// shown only when alive and visible.
			if (Engine.Instance.UserControlHalt.Halt && !Engine.Instance.HideInteractiveUI)
			{
				bottomBlockContainer.SetActive(value: false);
				leftBlockContainer.gameObject.SetActive(value: false);
				m_combatTopBlock.gaugesContainer.SetActive(value: false);
			}
			else if (_state)
			{
				bottomBlockContainer.SetActive(!isDead);
				leftBlockContainer.gameObject.SetActive(value: true);
				m_combatTopBlock.gaugesContainer.SetActive(value: true);
			}
			else if (isDead)
			{
				leftBlockContainer.gameObject.SetActive(value: true);
				m_combatTopBlock.gaugesContainer.SetActive(value: true);
			}
			m_joyStick.gameObject.SetActive(!isDead && _state);
			if (_state)
			{
				SetButtonVisible(CombatButtonType.VirtualPad, visible: true);
			}
			break;
		}
		// In FreeForAll and GuildBattle the left and bottom containers always stay active; only
		// the gauges follow the state.
		case CombatType.FreeForAll:
		case CombatType.GuildBattle:
			leftBlockContainer.gameObject.SetActive(value: true);
			bottomBlockContainer.SetActive(value: true);
			m_combatTopBlock.gaugesContainer.SetActive(_state);
			break;
		case CombatType.Exploration:
		{
			m_combatTopBlock.gaugesContainer.SetActive(_state);
			// In Exploration the left block is faded through its alpha instead of deactivated, and
			// the minimap panel, if the scene has one, follows the same state.
			leftBlockContainer.alpha = (_state ? 1f : 0.005f);
			bottomBlockContainer.SetActive(_state);
			ExplorationLogicScript explorationLogicScript = UnityEngine.Object.FindObjectOfType<ExplorationLogicScript>();
			if (explorationLogicScript != null && explorationLogicScript.m_miniMapUI != null)
			{
				explorationLogicScript.m_miniMapUI.SetUIPanelAlpha(_state);
			}
			break;
		}
		case CombatType.ProofTower:
			m_combatTopBlock.TagEffectState(_state);
			leftBlockContainer.gameObject.SetActive(_state);
			bottomBlockContainer.SetActive(_state);
			m_joyStick.gameObject.SetActive(_state);
			m_combatButtonScript.ShowTagStrikeState(_state);
			if (_state)
			{
				SetButtonVisible(CombatButtonType.VirtualPad, visible: true);
			}
			break;
		default:
			leftBlockContainer.gameObject.SetActive(_state);
			bottomBlockContainer.SetActive(_state);
			m_combatTopBlock.gaugesContainer.SetActive(_state);
			break;
		}
		m_combatTopBlock.GetComponent<UISprite>().alpha = num;
		// While a respawn dialog exists, the combat buttons stay nearly transparent even when the
		// HUD is shown.
		m_combatButtonScript.GetComponent<UISprite>().alpha = ((m_respawnDialog != null) ? 0.005f : num);
		BuffContainer.SetAlphaValue(num);
		if (_state)
		{
			BuffContainer.RestartBuffAnimation();
		}
		m_combatButtonScript.IsInteractable = _state;
	}

	/// <summary>
	/// Takes effect only while the potion button is active. It then turns off auto combat and every
	/// combat button, and in EliteRaid also the joystick.
	/// </summary>
	public void SetInteractionObjectsState()
	{
		if (m_combatButtonScript.IsActivePotionButton)
		{
			if (Engine.Instance.CombatType == CombatType.EliteRaid)
			{
				m_joyStick.gameObject.SetActive(value: false);
			}
			m_combatButtonScript.SetActiveAutoCombatButton(isActive: false);
			m_combatButtonScript.SetAllButtonsActiveState(flag: false);
		}
	}

	/// <summary>
	/// The level-up effect is parented to the left block container and placed 640 units right of
	/// its origin.
	/// </summary>
	public void LevelUpEvent(int _userLevel)
	{
		LevelUpDirection levelUpDirection = UnityEngine.Object.Instantiate(_levelUpDirection);
		levelUpDirection.transform.parent = leftBlockContainer.transform;
		levelUpDirection.transform.localScale = Vector3.one;
		levelUpDirection.transform.localPosition = new Vector3(640f, 0f, 0f);
		levelUpDirection.setLevelUp(_userLevel);
		UIVoiceManager.Instance.PlayVoice(PlayVoicePoint.LEVEL_UP);
	}

	public void SetPcJob(int classID)
	{
		m_combatTopBlock.SetPlayerIconTexture(classID);
		m_combatButtonScript.SetIconImage(classID);
	}

	/// <summary>
	/// At or below 0.3 the potion effect is created, unless the game has ended. Above it the effect
	/// is destroyed. For example, 0.25 creates it and 0.31 removes it.
	/// </summary>
	public void SetHPGauge(float _value)
	{
		m_combatTopBlock.SetHPGauge(_value);
		if (_value <= 0.3f)
		{
			if (!m_isGameEnd)
			{
				m_combatButtonScript.CreatePotionEffect();
			}
		}
		else
		{
			m_combatButtonScript.DestroyPotionEffect();
		}
	}

	public void SetCentrallProgressBar(bool visible, float value)
	{
		if (m_combatButtonScript != null)
		{
			m_combatButtonScript.CentrallProgressBarSet(visible, value);
		}
	}

	/// <summary>
	/// VirtualPad is not a button in the button script; it routes to the joystick, and other types
	/// go to the button script.
	/// </summary>
	public void SetButtonVisible(CombatButtonType type, bool visible)
	{
		if (type == CombatButtonType.VirtualPad)
		{
			SetJoyStickEnabled(visible);
		}
		else
		{
			m_combatButtonScript.SetButtonActiveState(type, visible);
		}
	}

	public void IdentifierOnEvent(CombatButtonType type)
	{
		m_combatButtonScript.IdentifierOnEvent(type);
	}

	/// <summary>
	/// For VirtualPad this toggles only the joystick component's enabled flag, while
	/// SetButtonVisible changes its visibility.
	/// </summary>
	public void SetButtonEnable(CombatButtonType type, bool value)
	{
		if (type == CombatButtonType.VirtualPad)
		{
			m_joyStick.enabled = value;
		}
		else
		{
			m_combatButtonScript.SetButtonEnable(type, value);
		}
	}

	/// <summary>
	/// Marks the HUD as a village battle zone; when done before Start, Start skips the
	/// potion-button setup. It also hides the auto-combat button and the goods container.
	/// </summary>
	public void SetVillageBattleZoneMode()
	{
		m_isBattleZone = true;
		m_combatButtonScript.SetActiveAutoCombatButton(isActive: false);
		m_combatTopBlock.SetActiveGoodsContainer(isActive: false);
		m_combatButtonScript.SetVillageModeState();
	}

	/// <summary>
	/// Ignored while the HUD is not interactable. The dialog argument is true unless the engine
	/// syncs with the village server.
	/// </summary>
	public void OnPauseButtonClick()
	{
		if (m_combatButtonScript.IsInteractable)
		{
			ShowSystemDialog(Engine.Instance.HasToSync != SyncTo.VillageServer);
		}
	}

	public void SetGroggySuccessDialog(string desc, float time)
	{
		GroggyAttackSuccess groggyAttackSuccess = UnityEngine.Object.Instantiate(m_groggyAttackSuccessDialog);
		groggyAttackSuccess.transform.parent = base.transform;
		groggyAttackSuccess.transform.localPosition = Vector3.zero;
		groggyAttackSuccess.transform.localScale = Vector3.one;
		groggyAttackSuccess.SetData(desc, time);
	}

	public void ActivateAutoButtonState()
	{
		m_combatButtonScript.ActivateAutoButtonState();
		OnAutoPlayButtonStatus();
	}

	/// <summary>
	/// In Exploration with auto play on, it also sends the exploration left block to its first
	/// mission, but only if that block's GameObject is active.
	/// </summary>
	public void OnAutoPlayButtonStatus()
	{
		m_combatButtonScript.OnAutoPlayButtonStatus();
		if (Engine.Instance.IsAutoPlay && Engine.Instance.CombatType == CombatType.Exploration)
		{
			CombatHUDLeftBlockExploration combatHUDLeftBlockExploration = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockExploration;
			if (combatHUDLeftBlockExploration.gameObject.activeSelf)
			{
				combatHUDLeftBlockExploration.MoveToFirstMission();
			}
		}
	}

	/// <summary>
	/// Turning the button off also stops auto-move on the exploration left block when that block is
	/// active.
	/// </summary>
	public void SetActiveAutoMoveButton(bool val)
	{
		m_combatButtonScript.SetActiveAutoMoveButton(val);
		if (!val)
		{
			CombatHUDLeftBlockExploration combatHUDLeftBlockExploration = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockExploration;
			if (combatHUDLeftBlockExploration.gameObject.activeSelf)
			{
				combatHUDLeftBlockExploration.StopAutoMove(true);
			}
		}
	}

	/// <summary>
	/// Returns early when syncing with the village server, or in Tutorial and PvPLeague. The
	/// selection then stays None and no left block is activated or labelled.
	/// </summary>
	public void InitializeCombatHUDLeftBlock()
	{
		if (Engine.Instance.HasToSync == SyncTo.VillageServer)
		{
			return;
		}
		MapTable.MapInfo mapInfo = MapTable.Get(Engine.Instance.MapID);
		string text = null;
		// Outside a regular start, a fixed notice string is the default label text. Modes that
		// read mapInfo replace it when map info exists.
		if (!Engine.Instance.IsRegularStart)
		{
			text = "에디터에서 실행중입니다.";
		}
		switch (Engine.Instance.CombatType)
		{
		case CombatType.Normal:
			m_selectedLeftBlockType = LeftBlockType.MapMission;
			if (mapInfo != null)
			{
				// Normal stages with Category above zero get the Stage string and a space before
				// the display name. For example, category 2 gives "<Stage> DisplayName", and
				// category 0 gives the display name alone.
				string text2 = ((mapInfo.Category > 0) ? (UIStringDatas.GetStringData(UIStringDatas.StringData.Stage) + " ") : string.Empty);
				text = text2 + mapInfo.DisplayName;
			}
			break;
		case CombatType.Coop:
		case CombatType.EliteRaid:
			m_selectedLeftBlockType = LeftBlockType.Raid;
			if (mapInfo != null)
			{
				text = mapInfo.MapName;
			}
			break;
		case CombatType.Defence:
			m_selectedLeftBlockType = LeftBlockType.Raid;
			break;
		case CombatType.FreeForAll:
			m_selectedLeftBlockType = LeftBlockType.FreeForAll;
			break;
		case CombatType.GuildBattle:
			m_selectedLeftBlockType = LeftBlockType.GuildBattle;
			break;
		case CombatType.WeekdayDungeon:
			m_selectedLeftBlockType = LeftBlockType.MapMission;
			if (mapInfo != null)
			{
				text = mapInfo.DisplayName;
			}
			break;
		case CombatType.InfinityTower:
			m_selectedLeftBlockType = LeftBlockType.MapMission;
			break;
		// ProofTower is given the MapMission block, not the ProofTower entry of LeftBlockType.
		case CombatType.ProofTower:
			m_selectedLeftBlockType = LeftBlockType.MapMission;
			if (mapInfo != null)
			{
				text = mapInfo.MapName;
			}
			break;
		case CombatType.Exploration:
			m_selectedLeftBlockType = LeftBlockType.Exploration;
			break;
		case CombatType.Tutorial:
		case CombatType.PvPLeague:
			return;
		default:
			m_selectedLeftBlockType = LeftBlockType.None;
			break;
		}
		if (m_selectedLeftBlockType != LeftBlockType.None)
		{
			GetValidCombatHudLeftBlock().gameObject.SetActive(value: true);
		}
		if (!string.IsNullOrEmpty(text))
		{
			GetValidCombatHudLeftBlock().SetStageInfoLabel(text);
		}
	}

	/// <summary>
	/// Casts the enum value to an index and clamps it into the array bounds. With six blocks,
	/// Exploration (4) reads slot 4 and None (6) is clamped to slot 5. The array must be ordered
	/// like LeftBlockType.
	/// </summary>
	public CombatHUDLeftBlockBase GetValidCombatHudLeftBlock()
	{
		return _CombatHudLeftBlocks[Mathf.Clamp((int)m_selectedLeftBlockType, 0, _CombatHudLeftBlocks.Length - 1)];
	}

	public void SetStageInfoLabel(string str)
	{
		GetValidCombatHudLeftBlock().SetStageInfoLabel(str);
	}

	/// <summary>
	/// The ContextMenu attribute adds this method to the Inspector's component menu. The setup
	/// coroutine runs on this HUD, and the call does nothing when the selected block has no mission
	/// component.
	/// </summary>
	[ContextMenu("InitializeMapmissions")]
	public void InitializeMapmissions(KillInfoDisplay killInfoDisplay, CombatTimer combatTimer, ProtectModeScript protectMode, RescueModeScript rescueMode)
	{
		CombatHUDLeftBlockMission component = GetValidCombatHudLeftBlock().GetComponent<CombatHUDLeftBlockMission>();
		if (!(component == null))
		{
			StartCoroutine(component.InitializeMapmissionsCo(killInfoDisplay, combatTimer, protectMode, rescueMode));
		}
	}

	/// <summary>
	/// The raid block is looked up lazily and cached. If the selected block is not a raid block,
	/// the call returns without caching, so the next call looks again. Click callbacks come back
	/// through partyCharacterButtonClick.
	/// </summary>
	public void SetPartyData(int _rendererIndex, NetID uniqueID, bool _visible, bool isMySelf, bool isTarget, int rank, int _jobType, int level, string _characterName, float _hpValue, int _damage)
	{
		if (m_leftBlockRaid == null)
		{
			m_leftBlockRaid = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockRaid;
			if (m_leftBlockRaid == null)
			{
				return;
			}
		}
		m_leftBlockRaid.SetPartyData(_rendererIndex, uniqueID, _visible, isMySelf, isTarget, rank, _jobType, level, _characterName, _hpValue, _damage, partyCharacterButtonClick);
	}

	/// <summary>
	/// Wraps the raw id from the party slot in a NetID before raising OnPartyMemberClick.
	/// </summary>
	private void partyCharacterButtonClick(int _value)
	{
		if (this.OnPartyMemberClick != null)
		{
			this.OnPartyMemberClick(new NetID(_value));
		}
	}

	/// <summary>
	/// These multi-battle methods do nothing when the selected block is not a multi-battle block.
	/// The name lookup returns an empty string in that case.
	/// </summary>
	public void SetMultiBattleDeadInfo(NetID deadCreatureId, NetID attakerId)
	{
		CombatHUDLeftBlockMultiBattle combatHUDLeftBlockMultiBattle = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockMultiBattle;
		if (!(combatHUDLeftBlockMultiBattle == null))
		{
			combatHUDLeftBlockMultiBattle.SetDeadInfo(deadCreatureId, attakerId);
		}
	}

	public void AddMultiBattleCreatureInfo(CreatureInfo creatureInfo)
	{
		CombatHUDLeftBlockMultiBattle combatHUDLeftBlockMultiBattle = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockMultiBattle;
		if (!(combatHUDLeftBlockMultiBattle == null))
		{
			combatHUDLeftBlockMultiBattle.AddCreatureInfo(creatureInfo);
		}
	}

	public string GetMultiBattleCreatureName(NetID id)
	{
		CombatHUDLeftBlockMultiBattle combatHUDLeftBlockMultiBattle = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockMultiBattle;
		return (combatHUDLeftBlockMultiBattle == null) ? string.Empty : combatHUDLeftBlockMultiBattle.GetCreatureName(id);
	}

	public PartyScoreContainer GetMultiBattlePartyScoreContainer()
	{
		CombatHUDLeftBlockMultiBattle combatHUDLeftBlockMultiBattle = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockMultiBattle;
		return combatHUDLeftBlockMultiBattle.GetPartyScoreContainer;
	}

	/// <summary>
	/// These three methods add handlers with +=, so calling one twice registers the handler twice.
	/// </summary>
	public void SetPressButtonAction(Action<CombatButtonType> onPress)
	{
		m_combatButtonScript.OnPress += onPress;
	}

	public void SetReleaseButtonAction(Action<CombatButtonType> onRelease)
	{
		m_combatButtonScript.OnRelease += onRelease;
	}

	public void SetItem1ButtonAction(Action onItem1)
	{
		m_combatButtonScript.OnItem1 += onItem1;
	}

	public void ForceButtonPress(CombatButtonType buttonType)
	{
		m_combatButtonScript.ForceButtonPress(buttonType);
	}

	public void ForceButtonRelease(CombatButtonType buttonType)
	{
		m_combatButtonScript.ForceButtonRelease(buttonType);
	}

	public void SetButtonStatus(CombatButtonType type, bool enabled, string time, float coolTimePercent, bool levelLockFree, int requiredLevel)
	{
		m_combatButtonScript.SetButtonStatus(type, enabled, time, coolTimePercent, levelLockFree, requiredLevel);
	}

	public void ActionButtonStateChange(CombatHUDButtonScript.ActionButtonState state)
	{
		m_combatButtonScript.ActionButtonStateChange(state);
	}

	public void SetHpPotionData()
	{
		m_combatButtonScript.SetHpPotionData();
	}

	public void SetSpecialPotionData()
	{
		m_combatButtonScript.SetSpecialPotionData();
	}

	public void SetSupportSkillButtonState()
	{
		m_combatButtonScript.SetSupportSkillButtonState();
	}

	public void SetEventButtonState(bool state, Action eventButtonAction, float coolTime, int launchCount)
	{
		m_combatButtonScript.SetEventButtonState(state, eventButtonAction, coolTime, launchCount);
	}

	public void setSkillChargeData(CombatButtonType type, int currentCount)
	{
		m_combatButtonScript.SetSkillChargeData(type, currentCount);
	}

	public void SetSkillActivating(CombatButtonType buttonType, bool _enabled)
	{
		m_combatButtonScript.SetSkillActivating(buttonType, _enabled);
	}

	public void NormalButtonEffectState(bool val)
	{
		m_combatButtonScript.SetNormalButtonEffectState(val);
	}

	public void SetSupportSkillIcon()
	{
		m_combatButtonScript.SetSupportSkillIcon();
	}

	public void EventButtonController()
	{
		m_combatButtonScript.EventButtonController();
	}

	public void SetHPLabel(int value, int maxValue)
	{
		m_combatTopBlock.SetHPLabel(value, maxValue);
	}

	public void SetEXPGauge(float _value)
	{
		m_combatTopBlock.SetEXPGauge(_value);
	}

	public void SetTargetGroggyData(bool visible, float percent)
	{
		m_combatTopBlock.SetTargetGroggyData(visible, percent);
	}

	public void SetTargetGroggySkillProgress(bool visible, float rate)
	{
		m_combatButtonScript.SetTargetGroggySkillProgress(visible, rate);
	}

	/// <summary>
	/// Hiding the target that the top block currently holds first clears all target objects, which
	/// in Exploration also shows the mission bar again.
	/// </summary>
	public void TargetViewVisibleStatus(NetID netID, bool visible, bool useGroggyValue, bool isStatue)
	{
		bool isMidBoss = m_currentMapInfo != null && m_currentMapInfo.MapType == MapType.MidBoss;
		if (!visible && m_combatTopBlock.IsContainTargetNetID(netID))
		{
			DeactivateCombatTargetGameObjects();
		}
		m_combatTopBlock.TargetViewVisibleStatus(netID, visible, useGroggyValue, isStatue, isMidBoss);
	}

	/// <summary>
	/// In Exploration, showing target data hides the mission progress bar, and useGroggyValue is
	/// passed through with the hide.
	/// </summary>
	public void SetTargetData(NetID netID, int currentHp, string creatureName, bool useGroggyValue, bool isStatue, float hpRate)
	{
		bool isMidBoss = m_currentMapInfo != null && m_currentMapInfo.MapType == MapType.MidBoss;
		m_combatTopBlock.SetTargetData(netID, currentHp, creatureName, useGroggyValue, isStatue, isMidBoss, hpRate);
		if (Engine.Instance.CombatType == CombatType.Exploration)
		{
			CombatHUDLeftBlockExploration combatHUDLeftBlockExploration = GetValidCombatHudLeftBlock() as CombatHUDLeftBlockExploration;
			combatHUDLeftBlockExploration.SetActiveMissionProgressBar(isActive: false, useGroggyValue);
		}
	}

	/// <summary>
	/// Shows either the PvP versus gauge or the player's own gauge, never both. The buff row moves
	/// to (-304, -110) only when the PvP gauge is shown.
	/// </summary>
	public void PVPVSGaugeVisibleStatus(bool _status)
	{
		m_combatTopBlock.SetActivePvpGaugeObject(_status);
		m_combatTopBlock.SetActiveCombatPCGauge(!_status);
		BuffContainer.RestartBuffAnimation();
		if (_status)
		{
			BuffContainer.ResetLocalPosition(new Vector3(-304f, -110f, 0f));
		}
	}

	public void SetAllieInfo(CreatureInfo info, int classId)
	{
		m_combatTopBlock.SetAllieInfo(info, classId);
	}

	public void SetEnemyInfo(CreatureInfo info, int classId)
	{
		m_combatTopBlock.SetEnemyInfo(info, classId);
	}

	public void SetLeagueRankIcon(string myLeagueIconURL, string enemyLeagueIconUrl)
	{
		m_combatTopBlock.SetLeagueRankIcon(myLeagueIconURL, enemyLeagueIconUrl);
	}

	public void SetAllieGauge(float _value)
	{
		m_combatTopBlock.SetAllieGauge(_value);
	}

	public void SetEnermyGauge(float _value)
	{
		m_combatTopBlock.SetEnermyGauge(_value);
	}

	/// <summary>
	/// A combo value of zero is ignored, so the top block only gets nonzero combos.
	/// </summary>
	public void ComboData(int _value, bool _effectType, int killNumber = 0, int executionNumber = 0, int flurryKillNumber = 0, float durationTime = 3f)
	{
		if (_value != 0)
		{
			m_combatTopBlock.SetComboComponent(_value, _effectType, killNumber, executionNumber, flurryKillNumber, durationTime);
		}
	}

	public void ComboResult(int type, int result, int appendValue)
	{
		m_combatTopBlock.SetComboResult(type, result, appendValue);
	}

	public void ShowMultiKillEffect(int killCount)
	{
		m_combatTopBlock.ShowMultiKillEffect(killCount);
	}

	/// <summary>
	/// Does nothing after DisableRespawnGauge. The dialog is created once and reused, and its data
	/// is set again on every call, the first one included. In FreeForAll and GuildBattle the
	/// joystick is hidden until respawnGaugeDestroy shows it again.
	/// </summary>
	public void setRespawnGauge(CombatType combatType, Action onConfirmRevival, Action onCancelRevival, string attackerinfo = null)
	{
		if (!m_respawnGaugeDisabled)
		{
			if (m_respawnDialog == null)
			{
				m_respawnDialog = Engine.Instance.UIContainer.CreateRespawnDialog(combatType, onConfirmRevival, onCancelRevival, attackerinfo);
			}
			m_respawnDialog.SetData(combatType, onConfirmRevival, onCancelRevival, attackerinfo);
			if (combatType == CombatType.FreeForAll || combatType == CombatType.GuildBattle)
			{
				leftBlockContainer.gameObject.SetActive(value: true);
				m_joyStick.gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// An empty icon URL returns a null handle and adds nothing.
	/// </summary>
	public Handle AddBuffIcon(BuffTypeID id, string iconURL)
	{
		if (string.IsNullOrEmpty(iconURL))
		{
			return null;
		}
		return BuffContainer.AddBuffIcon(id, iconURL);
	}

	/// <summary>
	/// Unique icons all use BuffTypeID.Invalid, so they are told apart only by the returned handle
	/// and removed with the Handle overload.
	/// </summary>
	public Handle AddUniqueBuffIcon(string iconURL)
	{
		if (string.IsNullOrEmpty(iconURL))
		{
			return null;
		}
		return BuffContainer.AddBuffIcon(BuffTypeID.Invalid, iconURL);
	}

	public void RemoveBuffIcon(BuffTypeID id)
	{
		BuffContainer.RemoveBuffIcon(id);
	}

	public void RemoveBuffIcon(Handle handle)
	{
		BuffContainer.RemoveBuffIcon(handle);
	}

	public void BuffIconStateChange(BuffTypeID id, BuffComponent.BuffIconAnimation type)
	{
		BuffContainer.BuffIconStateChange(id, type);
	}

	/// <summary>
	/// Stores the tag callbacks that OnTagChange and OnTagStrike call later. A new call replaces
	/// the earlier pair.
	/// </summary>
	public void TagAction(Action change, Action strike)
	{
		TagChange = change;
		TagStrike = strike;
	}

	public void OnTagChange(int classID)
	{
		if (classID != ClassID.Invalid.RawValue && TagChange != null)
		{
			TagChange();
		}
	}

	/// <summary>
	/// Runs only for a valid class id with a callback set. It clears the top block's tag-combat
	/// flag before calling the strike callback.
	/// </summary>
	public void OnTagStrike(int classID)
	{
		if (classID != ClassID.Invalid.RawValue && TagStrike != null)
		{
			m_combatTopBlock.SetIsTagCombat(isTag: false);
			TagStrike();
		}
	}

	/// <summary>
	/// Button icons follow the incoming creature's class, and the top block refreshes for both the
	/// outgoing and incoming creatures.
	/// </summary>
	public void OnSwichCreature(CreatureScript outCreatureScript, CreatureScript inCreatureScript)
	{
		m_combatButtonScript.SetIconImage(inCreatureScript.ClassID);
		m_combatTopBlock.TagUIrefresh(outCreatureScript, inCreatureScript);
	}

	/// <summary>
	/// Each value's number is an index into _CombatHudLeftBlocks. None comes last, and
	/// GetValidCombatHudLeftBlock clamps it to the last slot.
	/// </summary>
	private enum LeftBlockType
	{
		MapMission,
		Raid,
		FreeForAll,
		GuildBattle,
		Exploration,
		ProofTower,
		None
	}
}
