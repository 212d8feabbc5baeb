/*
 * A rest-reward popup shows resting progress and offers experience as a free, gold-priced or
 * gem-priced reward, or a fixed gold reward at the maximum level. Update refreshes the progress
 * bar every frame and, about once per second, recomputes the reward amounts, labels and button
 * states from the rest manager and the level table. A button click records the chosen reward type,
 * and RestRewardNoticeDialog shows a confirmation or cost dialog whose callback sends the matching
 * request packet. The confirm handlers apply the server's results to the engine state, reset rest
 * time to zero and show the reward before fading out.
 */
using System;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;


public class RestPopUp : DialogComponent
{
	public const int EXTEND_MULTI_GOLD = 2;
	public const int EXTEND_MULTI_GEM = 4;
	/// <summary>
	/// Rest time is divided by this value to get reward units, and it is also the minimum rest time
	/// that enables the buttons below the maximum level.
	/// </summary>
	private const int m_restRewardPossibleTime = 60;
	public UILabel m_titleLabel;
	public UILabel m_infoLabel;
	public UILabel m_nowTimeLabel;
	public UILabel m_receiveExpValueLabel;
	public UILabel m_receiveExpGoldInfoLabel;
	public UILabel m_receiveExpGemInfoValueLabel;
	public UIProgressBar m_progressBar;
	public UIButton m_normalRecieve;
	public UIButton m_goldRecieve;
	public UIButton m_gemRecieve;
	public UIButton m_exitButton;
	public UIButton m_questionButton;
	public UILabel m_normalRecieveButtonLabel;
	public UILabel m_goldRecieveButtonLabel;
	public UILabel m_gemRecieveButtonLabel;
	[SerializeField] UILabel m_maxLevelNoticeLabel;
	[SerializeField] GameObject m_goldReceiveContainer;
	[SerializeField] GameObject m_gemReceiveContainer;
	public LevelUpDirection m_levelUpDirection;
	
	public Action PopUpClose;
	private int m_restTime;
	private int m_restMinute;
	private RestRewardType m_recieveType;
	private int m_playerMaxLevel;
	private bool m_isMaxLevel;
	/// <summary>
	/// Starts at 1.0 so that the first Update refreshes at once instead of waiting a second.
	/// </summary>
	private float m_flowTime = 1.0f;
	private int m_updateExp;
	/// <summary>
	/// Set only by the confirm handlers, and ShowReward does nothing while it is still null.
	/// </summary>
	private RewardInfo m_rewardElement;
	private long _needCost;


	protected override void Awake()
	{
		m_playerMaxLevel = FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value;
	}

	protected override void Start()
	{
		base.Start();
		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestExp);
		m_infoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestInformation);
		m_maxLevelNoticeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestExpMaxLevelInfo);
		m_normalRecieveButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestPopupReceiveFreeCharge);
	}

	private void Update()
	{
		m_progressBar.value = Engine.Instance.RestManager.GetRestPercent;

		// The elapsed time comes from unscaled delta time, so the refresh keeps running while the
		// game's time scale is paused or slowed.
		if (m_flowTime >= 1.0f)
		{
			m_isMaxLevel = Engine.Instance.Player.Stat.Level.RawValue >= m_playerMaxLevel;
			m_flowTime = 0.0f;

			m_restTime = Engine.Instance.RestManager.RestTime;
			m_nowTimeLabel.text = m_restTime.SecondsToHourAndMinuts();

			var playerInfo = Engine.Instance.PlayerInfo;
			// The stat is looked up without checking the result, so a failed lookup leaves
			// whatever TryGetStat writes into it.
			LevelTable.Stat stat = new LevelTable.NullStat();
			LevelTable.TryGetStat(playerInfo.ClassID, playerInfo.Level, out stat);

			m_goldReceiveContainer.SetActive(!m_isMaxLevel);
			m_gemReceiveContainer.SetActive(!m_isMaxLevel);
			m_maxLevelNoticeLabel.gameObject.SetActive(m_isMaxLevel);

			if (!m_isMaxLevel)
			{
				int receiveExp = SumReceiveExp();
				m_updateExp = receiveExp;
				
				// The reward is shown as a fraction of the experience needed for the next level,
				// e.g. 500 XP against 2000 needed gives 0.25, formatted as a percentage.
				string content = string.Format(" ({0})", (receiveExp / (float)stat.NextLevelExp.RawValue).ToString("P"));
				m_receiveExpValueLabel.text = "XP " + receiveExp + content;

				string extraFomat = UIStringDatas.GetStringData(UIStringDatas.StringData.RestPopUpExpExtraValue);
				// The gold and gem previews multiply the free amount, e.g. 500 XP shows 1000 for
				// gold and 2000 for gem along with the multiplier.
				m_receiveExpGoldInfoLabel.text = string.Format(extraFomat, receiveExp * EXTEND_MULTI_GOLD, EXTEND_MULTI_GOLD);
				m_receiveExpGemInfoValueLabel.text = string.Format(extraFomat, receiveExp * EXTEND_MULTI_GEM, EXTEND_MULTI_GEM);
			}
			else
			{
				m_normalRecieve.isEnabled = Engine.Instance.RestManager.RestTimeFull;
				m_receiveExpValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestPopUpMaxLevel);
			}

			ButtonStateUpdate();
		}

		m_flowTime += Engine.Instance.UnscaledDeltaTime;
	}
	
	private void ButtonStateUpdate()
	{
		// Enable False to not take rest reward
		bool isEnable = m_isMaxLevel ? Engine.Instance.RestManager.RestTimeFull : m_restTime >= m_restRewardPossibleTime;
		m_normalRecieve.isEnabled = isEnable;
		// The gold and gem buttons keep their last state at the maximum level, where their
		// containers are hidden anyway.
		if (!m_isMaxLevel)
		{
			m_goldRecieve.isEnabled = isEnable;
			m_gemRecieve.isEnabled = isEnable;	
		}
	}
	
	private int SumReceiveExp()
	{
		var playerInfo = Engine.Instance.PlayerInfo;
		LevelTable.Stat stat = new LevelTable.NullStat();
		// Integer division runs before CeilToInt, so the result is rounded down: 150 gives 2 and
		// 59 gives 0. The value is also stored because SendPacket sends it to the server.
		m_restMinute = Mathf.CeilToInt(m_restTime / m_restRewardPossibleTime);
		
		LevelTable.TryGetStat(playerInfo.ClassID, playerInfo.Level, out stat);

		int receiveExp = (int)Math.Ceiling(stat.RestExp * m_restMinute);
		// Besides returning the experience, this fills in the gold and gem cost labels using the
		// same unit count.
		m_goldRecieveButtonLabel.text = Math.Ceiling(stat.RestGold * m_restMinute).ToString("##,##0");
		m_gemRecieveButtonLabel.text = Math.Ceiling(stat.RestCash * m_restMinute).ToString("##,##0");
		return receiveExp;
	}

	public void ButtonClick(GameObject target)
	{
		if (target == m_gemRecieve.gameObject)
		{
			m_recieveType = RestRewardType.REST_REWARD_TYPE_GEM;
		}
		else if (target == m_goldRecieve.gameObject)
		{
			m_recieveType = RestRewardType.REST_REWARD_TYPE_GOLD;
		}
		else
		{
			m_recieveType = RestRewardType.REST_REWARD_TYPE_NORMAL;
		}

		RestRewardNoticeDialog();
	}

	public void OnExitButtonClick()
	{
		fadeOutEffect(0);
	}

	public void QuestionButtonClick()
	{
		Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_RestEXP);
	}

	/// <summary>
	/// The cost shown here is recomputed from the player's level table entry with its own unit
	/// count, while the request packet later carries m_restMinute from the last refresh.
	/// </summary>
	void RestRewardNoticeDialog()
	{
		LevelTable.Stat stat;
		bool isSuccess = LevelTable.TryGetStat(Engine.Instance.Player.LevelTableID,
			Engine.Instance.Player.Stat.Level, out stat);
		int minutes = m_restTime / m_restRewardPossibleTime;
		// The cost is reset first, so a failed stat lookup or a normal reward leaves -1 instead of
		// an old price.
		_needCost = -1;

		if (isSuccess == false)
		{
			return;
		}

		switch (m_recieveType)
		{
		
		case RestRewardType.REST_REWARD_TYPE_NORMAL:
			if (m_isMaxLevel)
			{
				int gold = FormulaTable.Get(FormulaDataTitle.RestRewardGoldForMaxLevel).Value;
				Engine.Instance.UIContainer.CreateDialog(
					DialogSet.C, 
					UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), 
					UIStringDatas.GetStringData(UIStringDatas.StringData.Receive),
					UIStringDatas.GetStringData(UIStringDatas.StringData.RestExpMaxLevelRewardGold, gold.ToString("##,##0")),
					SendPacketForMaxLevel,
					null,
					DialogSet.C);

			}
			else
			{
				Engine.Instance.UIContainer.CreateDialog(
				DialogSet.C,
				UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Receive),
				UIStringDatas.GetStringData(UIStringDatas.StringData.RestRewardReceive),
				SendPacket,
				null,
				DialogSet.C);
			} 
			break;
		
		case RestRewardType.REST_REWARD_TYPE_GOLD:
			// Cost is the per-unit rest gold times the units, rounded up; e.g. 2.5 gold per unit
			// over 3 units gives 8.
			_needCost = (long)Math.Ceiling(stat.RestGold*minutes);
			Engine.Instance.UIContainer.CreateGoodsDialog(m_updateExp, _needCost.GetCurrencyFormat(), PurchaseType.Gold,
				CheckEnoughGoods);
			break;
		
		case RestRewardType.REST_REWARD_TYPE_GEM:
			_needCost = (long)Math.Ceiling(stat.RestCash*minutes);
			Engine.Instance.UIContainer.CreateGoodsDialog(m_updateExp, _needCost.GetCurrencyFormat(), PurchaseType.Gem,
				CheckEnoughGoods);
			break;
		}
	}

	private void CheckEnoughGoods()
	{
		// The cost is checked against the player's current balance before sending; if it is short,
		// a not-enough dialog opens and no request goes out.
		switch (m_recieveType)
		{
			case RestRewardType.REST_REWARD_TYPE_GOLD:
				if (_needCost > Engine.Instance.InventoryManager.CurrentGold.RawValue)
				{
					Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(DialogSet.C,
						PurchaseType.Gold, (int)_needCost);
					return;
				}
				break;

			case RestRewardType.REST_REWARD_TYPE_GEM:
				if (_needCost > Engine.Instance.InventoryManager.CurrentGem.RawValue)
				{
					Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(DialogSet.C,
						PurchaseType.Gem, (int)_needCost);
					return;
				}
				break;
			
			// Any other reward type returns here, so this path never sends a normal reward.
			default:
				return;
		}
		
		SendPacket();
	}

	void SendPacket()
	{
		RestRewardRequestPacket requestPacket = new RestRewardRequestPacket();
		requestPacket.Type = m_recieveType;
		requestPacket.UsedRestMinutesForReward = m_restMinute;
		// The request and confirm types are paired, and the coroutine runs on this component and
		// calls RestRewardRecieveConfirm with the server's answer.
		var boomerangRestRewardRequest = new PacketBoomerangForGameServer<RestRewardRequestPacket, RestRewardConfirmPacket>(requestPacket);

		StartCoroutine
			(boomerangRestRewardRequest.Go(this, RestRewardRecieveConfirm));
	}

	void SendPacketForMaxLevel()
	{
		RestRewardForMaxLevelRequestPacket packet = new RestRewardForMaxLevelRequestPacket();
		PacketBoomerangForGameServer<RestRewardForMaxLevelRequestPacket, RestRewardForMaxLevelConfirmPacket> boomerang = 
			new PacketBoomerangForGameServer<RestRewardForMaxLevelRequestPacket, RestRewardForMaxLevelConfirmPacket>(packet);
		
		StartCoroutine(boomerang.Go(this, RestRewardForMaxLevelReceiveConfirm));
	}

	void RestRewardForMaxLevelReceiveConfirm(RestRewardForMaxLevelConfirmPacket packet)
	{
		// On failure, nothing is changed and the popup stays open.
		if (packet.Result != RestRewardForMaxLevelConfirmPacket.ResultType.Success)
		{
			return;
		}
		
		Engine.Instance.InventoryManager.CurrentGold = packet.Gold;
		Engine.Instance.RestManager.RestTime = 0;
		m_rewardElement = new RewardInfo(RewardType.Gold, packet.RewardGold.RawValue);
		
		ShowReward();
	}

	public void RestRewardRecieveConfirm(RestRewardConfirmPacket packet)
	{
		if (packet.Result != RestRewardConfirmPacket.ResultType.Success)
		{
			return;
		}

		Engine.Instance.InventoryManager.CurrentSP = packet.SkillPoint;
		Engine.Instance.InventoryManager.CurrentGold = packet.Gold;
		Engine.Instance.InventoryManager.CurrentGem = packet.Gem;
		UserTicketInfo normaTicket = new UserTicketInfo();
		normaTicket.UserTicketType = UserTicketType.PVE;
		normaTicket.TicketCount = packet.NormalTicketCount;
		normaTicket.RemainSec = packet.NormalTicketRemainSec;

		var playerInfo = Engine.Instance.PlayerInfo;
		// The old level and experience are saved before SetCreatureLevelExp overwrites them, so
		// later level-up displays can compare old against new.
		Engine.Instance.PlayerOldLevel = playerInfo.Level;
		Engine.Instance.PlayerOldExp = playerInfo.Exp;
			
		Engine.Instance.SetCreatureLevelExp(packet.Level, packet.Exp);

		Engine.Instance.TicketManager.Set(normaTicket.UserTicketType, normaTicket);
		Engine.Instance.RestManager.RestTime = 0;

		// With an invalid experience value, currencies, tickets and rest time are already applied,
		// but stats are not recalculated and no reward is shown.
		if (packet.Exp == ServerLibrary.Packets.Exp.Invalid)
		{
			return;
		}

		// Old defence, offence and max HP are captured before DecideLevelAndExp recalculates the
		// stats, so the difference can be shown after leveling.
		Engine.Instance.PlayerOldFinalDefenceValue = Engine.Instance.Player.Stat.FinalDefenceValue;
		Engine.Instance.PlayerOldFinalOffenceValue = Engine.Instance.Player.Stat.FinalOffenceValue;
		Engine.Instance.PlayerOldTotalMaxHpValue = Engine.Instance.Player.Stat.TotalMaxHp.Int;
		Engine.Instance.Player.Stat.DecideLevelAndExp(packet.Level, packet.Exp);
		
		if (Engine.Instance.PlayerOldLevel < packet.Level)
		{
			CreateNewLevelDialog(packet.Level.RawValue);
		}

		m_rewardElement = new RewardInfo(RewardType.RewardExp, packet.RewardExp.RawValue);
		
		ShowReward();
	}
	
	private void ShowReward()
	{
		if (m_rewardElement == null)
		{
			return;
		}

		var reward = m_rewardElement;
		Engine.Instance.UIContainer.CreateRewardNotice(reward);
		fadeOutEffect(0);
	}
	
	void CreateNewLevelDialog(int newLevel)
	{
		// presentation
		LevelUpDirection direction = Instantiate(m_levelUpDirection) as LevelUpDirection;
		// The level-up effect becomes a sibling of this popup, so it survives the popup's
		// fade-out.
		direction.transform.parent = transform.parent;
		direction.transform.localScale = Vector3.one;
		direction.transform.localPosition = new Vector3(0, 0, 0); //dialog의 위치와 통일
		direction.setLevelUp(newLevel);
		
		//dialog
		Engine.Instance.UIContainer.CreateLevelupNoticeDialog(newLevel, null);
	}

}
