/*
 * Runs the pause or system menu. setData fills the title and button labels for either pause mode
 * or system mode and chooses which buttons show. Most clicks open a NormalDialog confirmation as a
 * child; its OnConfirm invokes the owner-supplied callbacks (OnGoToVillage, OnEndGame,
 * PuaseCancel) and then fades this dialog out. Other clicks call the settings callback, close the
 * menu or open help. Character select is reached only after a server round trip succeeds. Assign
 * the callbacks before calling setData, since that call subscribes whatever PuaseCancel holds at
 * that moment to OnDispose.
 */
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;

//파티 일반 시스템 다이얼로그
public class SystemDialog : DialogComponent
{
	#region Instance variable
	// 일반 UI 라벨

	public UILabel		_titleLabel;
	public UILabel		_ButtonLabel0;
	public UILabel		_ButtonLabel1;
	public UILabel		_ButtonLabel2;
	public UILabel		_ButtonLabel3;
	public UILabel		_ButtonLabel4;
	
	// 버튼
	public UIButton		_Button0;
	public UIButton		_Button1;
	public UIButton		_Button2;
	public UIButton		_Button3;
	public UIButton		_Button4;

	// 모달창
	public GameObject	_ModalButtonBG;

	// 콜백 이벤트
	public System.Action<bool>	OnSystemSettingEvent;
	public System.Action		OnToggleBGM;
	public System.Action		OnGoToVillage;
	public System.Action		OnEndGame;
	public System.Action		PuaseCancel;

	
	public GameObject	_NormalDialog;

	#endregion

	#region Calss properties
	public bool							isVillageState;
	#endregion

	#region Private Properties
	private bool m_returnToVillage; // 이 값이 false인 경우 마을<->월드맵의 상태를 가지고 있음.
	#endregion

	private float m_buttonPosY = 90f;
	private float m_lastButtonPosY = 115f;

	public void setData(bool toVillage)
	{
		// 첫튜토리얼 라이브 패치를 망치지 않기 위해 초기 튜토리얼에서 종료 버튼 비활성화
		if (Engine.Instance.CombatType == CombatType.Tutorial)
		{
			// Hides the tutorial UI and disables the end-game button's identifier while the menu
			// is open; DisposeDialog switches the panels back on.
			Engine.Instance.UIContainer.SwitchTutorialPanel(false);
			Engine.Instance.UIContainer.SwitchNoticeDialog(false);
			((UIButtonIdentifier)_Button3.GetComponent<UIButtonIdentifier>()).enabled = false;
		}
		
		m_returnToVillage = toVillage;
		_titleLabel.text = (m_returnToVillage ? UIStringDatas.GetStringData(UIStringDatas.StringData.Pause) : UIStringDatas.GetStringData(UIStringDatas.StringData.System));

		_ButtonLabel0.text = (m_returnToVillage ? UIStringDatas.GetStringData(UIStringDatas.StringData.RewardCheck) : UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterSelectScene));
		_ButtonLabel1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameSetting);
		_ButtonLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemDialogClose);
		_ButtonLabel3.text = UIStringDatas.GetStringData(UIStringDatas.StringData.EndThisGame);
		_ButtonLabel4.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Help);

		SetButtons();
		// Combining captures the delegate held now, so reassigning PuaseCancel later does not
		// change what OnDispose runs.
		OnDispose += PuaseCancel;
	}

	private void SetPartyButtonLabel()
	{
	}

	private void SetButtons()
	{
		// Button0 shows in system mode, and in pause mode only during Normal combat, where it
		// opens the reward view. Button3 (end game) appears only in pause mode, and Button4 (help)
		// only in system mode.
		_Button0.gameObject.SetActive(!m_returnToVillage || Engine.Instance.CombatType == CombatType.Normal);
		_Button3.gameObject.SetActive(m_returnToVillage);
		_Button4.gameObject.SetActive(!m_returnToVillage);
	}
	
	//마우스 클릭
	private void onMouseClick(GameObject _target)
	{
		if (_target == _Button0.gameObject) // '이동하기'
		{
			if (!m_returnToVillage)
			{
				CheckMoveToCreateCharacterScene();
			}
			else if (Engine.Instance.CombatType == CombatType.Normal) // 전투 중에 보상 보기
			{
                MapInfoKey mapInfoKey = MapTable.Get(Engine.Instance.MapID).Key;
                WorldMapRewardDialog dialog = Engine.Instance.UIContainer.CreateWorldMapRewardDialog(mapInfoKey);
                dialog.SetDepthPanel(1000003);
			}
		}
		else if (_target == _Button1.gameObject) // '설정 정보'
		{
			if (OnSystemSettingEvent != null)
			{
				// Clears OnDispose, dropping the PuaseCancel subscribed in setData, before handing
				// control to the settings callback. Without that callback, the pause is cancelled
				// and the menu fades out.
				OnDispose = null;
				OnSystemSettingEvent(isVillageState);
			}
			else
			{
				if (PuaseCancel != null) PuaseCancel();
				fadeOutEffect(0.0F);
			}
		}
		else if (_target == _Button2.gameObject) // '닫기'
		{
			DisposeDialog();
		}
		else if (_target == _Button3.gameObject) // '종료하기'
		{
			// With repeat-current-level auto play in Normal combat, the confirmation also ends
			// auto play. OnConfirm runs OnConfirmGoToVillage first and then AbortAutoPlay, in
			// subscription order.
			if (Engine.Instance.CombatType == CombatType.Normal && Engine.Instance.AutoGameMode == AutoGameMode.RepeatCurrentLevel)
			{
				AutoGameCheck(true, OnConfirmGoToVillage);
			}
			else
			{
				CheckReturnToVillage();
			}
		}
		else if (_target == _Button4.gameObject) // '도움말'
		{
			Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_hero, SubHelpType.Help_hero_1);
	    }
	}

	private void AutoGameCheck(bool type, System.Action confirmAction)
	{
		var dialogObject = NGUITools.AddChild(gameObject, _NormalDialog);

		var script = dialogObject.GetComponent<NormalDialog>();

		// The destination text is formatted into the auto-play-end notice; this class only ever
		// passes true, which selects the village text.
		var message = type
			? UIStringDatas.GetStringData(UIStringDatas.StringData.GotoVillage, new object[0])
			: UIStringDatas.GetStringData(UIStringDatas.StringData.GotoWorldMap, new object[0]);

		var notice = string.Format(
			UIStringDatas.GetStringData(UIStringDatas.StringData.AutoPlayEndReturnToPeace, new object[0]),
			message);

		script.setData(
			0,
			UIStringDatas.GetStringData(UIStringDatas.StringData.ModeEndText),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			notice,
			-1f,
			true);

		script.OnConfirm += confirmAction;
		script.OnConfirm += AbortAutoPlay;
	}

	/// <summary>
	/// Clearing both the mode and its lock turns auto play fully off.
	/// </summary>
	private void AbortAutoPlay()
	{
		Engine.Instance.AutoGameMode = AutoGameMode.None;
		Engine.Instance.AutoGameModeLock = false;
	}

	private void CheckReturnToVillage()
	{
		var dialogObject = NGUITools.AddChild(gameObject, _NormalDialog);
		var script = dialogObject.GetComponent<NormalDialog>();

		string notice;

		// Normal combat takes its notice from the dialog table, async friendly battles get their
		// own notice, and every other combat type gets a generic end-game notice.
		switch (Engine.Instance.CombatType)
		{
			case CombatType.Normal:
				notice = DialogTable.Get(2101).Desc;
				break;

			case CombatType.AsyncBattle:
				notice = UIStringDatas.GetStringData(UIStringDatas.StringData.EndFriendlyMatchingNotice);
				break;

			default:
				notice = UIStringDatas.GetStringData(UIStringDatas.StringData.EndThisGameNotice);
				break;
		}

		var title = (Engine.Instance.CombatType == CombatType.Normal)
			? UIStringDatas.GetStringData(UIStringDatas.StringData.ModeEndText)
			: UIStringDatas.GetStringData(UIStringDatas.StringData.EndThisGame);

		script.setData(
			0,
			title,
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			notice,
			-1f,
			true);

		script.OnConfirm += OnConfirmGoToVillage;
	}

	private void CheckMoveToCreateCharacterScene()
	{
		var obj = NGUITools.AddChild(gameObject, _NormalDialog);
		var controller = obj.GetComponent<NormalDialog>();
		controller.setData(0, UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterSelectScene), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.GotoCharacterSelectSceneConfirm), -1f, true);
        // Confirming sends the character-select request rather than leaving at once.
        controller.OnConfirm += SendCreateCharacterScene;
	}

	private void OnReservationLeaveParty()
	{

	}

	/// <summary>
	/// Same confirmation pattern as the others; confirming runs OnConfirmGoToWorldMap.
	/// </summary>
	private void CheckReturnToWorldmap()
	{
		var obj = NGUITools.AddChild(gameObject, _NormalDialog);
		var controller = obj.GetComponent<NormalDialog>();
		controller.setData(0, UIStringDatas.GetStringData(UIStringDatas.StringData.SystemDialogNotice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.GoToWorldMapConfirm), -1f, true);
		controller.OnConfirm += OnConfirmGoToWorldMap;

	}

	private void OnConfirmEndGame()
	{
		if (OnEndGame != null)
		{
			OnEndGame();
		}

		if (PuaseCancel != null)
			PuaseCancel();

		fadeOutEffect(0.0F);
	}

	private void OnConfirmGoToVillage()
	{
		if (OnGoToVillage != null)
		{
			OnGoToVillage();
		}

		if (PuaseCancel != null)
			PuaseCancel();

		fadeOutEffect(0.0F);
	}
	
	private void OnConfirmGoToWorldMap()
	{
		MapTable.MapInfo mapInfo = MapTable.Get(Engine.Instance.MapID);
		// Only a Normal-combat map whose Category is not -1 is stored in
		// reservedStageToOpenOnVillage; other maps leave that value unchanged.
		if (mapInfo.CombatType == CombatType.Normal && mapInfo.Category != -1)
		{
			Engine.Instance.reservedStageToOpenOnVillage = Engine.Instance.MapID;
		}
		
		if (PuaseCancel != null)
			PuaseCancel();

		if (OnGoToVillage != null)
		{
			OnGoToVillage();
		}

		fadeOutEffect(0.0F);
	}

	private void SendCreateCharacterScene()
	{
		// The request goes out through a coroutine, and GotoCreateCharacterScene receives the
		// confirm packet.
		PacketBoomerangForGameServer<ServerLibrary.Packets.ReturnToCreatureSelectRequestPacket, ServerLibrary.Packets.ReturnToCreatreSelectConfirmPacket> packet = new PacketBoomerangForGameServer<ServerLibrary.Packets.ReturnToCreatureSelectRequestPacket, ServerLibrary.Packets.ReturnToCreatreSelectConfirmPacket>(new ServerLibrary.Packets.ReturnToCreatureSelectRequestPacket());
		StartCoroutine(packet.Go(this, GotoCreateCharacterScene, true));
	}

	private void GotoCreateCharacterScene(ServerLibrary.Packets.ReturnToCreatreSelectConfirmPacket packet)
	{
		// On failure nothing happens and the menu stays open.
		if (packet.IsSuccess)
		{
			if(PuaseCancel != null)
				PuaseCancel();

			OnConfirmEndGame();
		}
	}
	
	public override void DisposeDialog()
	{
		// Undoes the tutorial hiding done in setData before the base disposal.
		if (Engine.Instance.CombatType == CombatType.Tutorial)
		{
			Engine.Instance.UIContainer.SwitchTutorialPanel(true);
			Engine.Instance.UIContainer.SwitchNoticeDialog(true);
		}

		if (PuaseCancel != null)
			PuaseCancel();
		
		base.DisposeDialog();
	}
}
