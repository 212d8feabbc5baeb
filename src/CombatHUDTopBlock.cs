/*
 * Drives the top strip of the combat HUD: the target's HP bars split into stacked sliders, a
 * groggy gauge, PvP ally and enemy panels, the player's HP, level and icon panel, the tag-partner
 * swap UI with its cooldown coroutine, earned-currency labels, multi-kill effects and queued
 * combo-kill banners. Awake builds the gauge lookup and sets up tag mode. Start then resets the
 * counters and labels according to Engine.Instance.CombatType. A target has to be registered
 * through TargetViewVisibleStatus before SetTargetData will draw it. Player-panel setters write to
 * the main container while it is active, otherwise to the tag container. Combo results hold at
 * most one pending banner while another is on screen.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine;
using Assets.Script.Logic;
using Assets.Script.Logic.Exploration;
using ServerLibrary.Packets;
using UnityEngine;

public class CombatHUDTopBlock : MonoBehaviour
{
	public GameObject gaugesContainer;
	public GameObject topBlockObject;

	[Header("Boss Gauges")]
	public CombatGauge[] combatGauges;
	/// <summary>
	/// Chosen per target by GetCurrentGaugeType, in priority order: statue, then groggy, then
	/// mid-boss, then normal.
	/// </summary>
	public enum CombatGaugeType
	{
		NormalGauge = 0,
		RaidGauge,
		ArtifactGauge,
		MidBossGauges
	}

	[Header("Groggy Gauges")]
	public UISprite groggyProgressBarSprite0;
	public UISprite groggyProgressBarSprite1;
	public UISlider groggyGauge;
	public UISlider groggyGaugeShadow;
	public UISlider skullGauge;

	[System.Serializable]
	public struct CombatGauge
	{
		public CombatGaugeType gaugeType;
		public GameObject gaugeObject;
		public UILabel titleLabel;
		public GameObject lightObject;
		/// <summary>
		/// Stacked HP layers, lowest index first. SetTargetData fills every layer below the current
		/// one, sets the current one to a fraction and empties the ones above it.
		/// </summary>
		public UISlider[] uiSliders;
		public UILabel hpGraphNumberLabel;
	}

	// PVP Guages
	[Header("PVP Guages")]
	public UILabel allieNameLabel;
	public UILabel enemyNameLabel;
	public UITextureLoaderFromAssetBundle alliePortrait;
	public UITextureLoaderFromAssetBundle enemyPortrait;
	public UITextureLoaderFromAssetBundle allieFrameLoader;
	public UITextureLoaderFromAssetBundle enemyFrameLoader;
	public UILabel pvpTimerLabel;
	public UIProgressBar allieGauge;
	public UIProgressBar enermyGauge;
	public UISprite allieLight;
	public UISprite enermyLight;
	public UILabel allieHpLabel;
	public UILabel enemyHpLabel;
	public LevelBackground m_allieLevelBackground;
	public LevelBackground m_enemyLevelBackground;
	public GameObject pvpVSGameObject;
	public UITextureLoaderFromAssetBundle myLeagueRank;
	public UITextureLoaderFromAssetBundle enemyLeagueRank;
	
	[Header("재화 표시 부분")]
	public UILabel goldLabel;
	public UILabel getItemCountLabel;
	public UILabel goldSmallLabel;
	public UILabel akkadLabel;
	public UISprite goodsSprite;
	
	[Header("Player Info")]
	public GameObject combatPCInfoContainer;
	public UIProgressBar combatPCEXPGauge;
	public UIProgressBar combatPCHPGauge;
	public UILabel playerHpLabel;
	public UILabel playerLevelLabel;
	public UITextureLoaderFromAssetBundle playerIconTexture;
	public UITextureLoaderFromAssetBundle playerIconFrameTexture;
	public UISprite playerInfoFrameSprite;
	
	[Header("태그 정보")]
	// 태그 정보
	private bool isTagCombat;
	/// <summary>
	/// Handle of the running TagTimer. It is stopped before a new cooldown starts and in
	/// TagEndGame, so two timers never run at once.
	/// </summary>
	private Coroutine isTagTimeCoroutine;
	public GameObject tagCombatPCInfoContainer;
	public UIProgressBar tagCombatPCHPGauge;
	public UILabel tagPlayerHpLabel;
	public UILabel tagPlayerLevelLabel;
	public UITextureLoaderFromAssetBundle tagPlayerIconTexture;
	public UITextureLoaderFromAssetBundle tagPlayerIconFrameTexture;
	public UISprite tagPlayerInfoFrameSprite;
	public Animator tagChangeAnimator;
	public UILabel tagTimerLabel;
	public UISprite tagSubCombatPCHPGauge;
	public UISprite tagChangeIconSprite;
	public UISprite tagSubPlayerFrameSprite;
	public UITextureLoaderFromAssetBundle tagSubPlayerIconTexture;
	public UITextureLoaderFromAssetBundle tagSubPlayerIconDelayTexture;
	public GameObject m_skillEffectActive;
	public GameObject m_confirmButtonMainHitEffect;
	public GameObject m_confirmButtonSubHitEffect;
	public GameObject m_confirmButtonLoopEffect;
	public GameObject m_coolTimeLine;
	public UIPanel m_tagPanel;
	
	[Header("채팅")]
	public ChatEventButton chatEventButton;
	
	[Header("멀티킬")]
	public Transform m_multiKillPosition;
	
	[Header("콤보 표시")]
	public ComboComponentV2 comboComponent;
	public ComboKillComponent comboKillComponent;
	
	[SerializeField, Header("")]
	private CombatHUDDynamicBathInfo m_dynamicBathInfo;

	[SerializeField]
	private CombatHUDSceneNetworkArea m_networkStateComponent;

	private GameObject[] combatGaugesObjects;
	/// <summary>
	/// Null until Awake runs. The target methods return early while it is null.
	/// </summary>
	private Dictionary<CombatGaugeType, CombatGauge> m_combatGaugesList;
	/// <summary>
	/// Together with the next three fields, these cache the last shown values so labels are
	/// rewritten only when a value changes.
	/// </summary>
	private long m_earnGold = 0;
	private int m_earnHonorPoint = 0;
	private int m_earnItems = 0;
	private int m_earnAkkad = 0;
	private EarnedGoldNoticeLabel m_earnedGoldNoticeLabel;
	/// <summary>
	/// Maps each registered target to the last HP drawn for it. New entries hold -1 so the first
	/// real HP value always differs and gets drawn.
	/// </summary>
	private readonly Dictionary<NetID, int> m_targetViewDictionary = new Dictionary<NetID, int>();
	/// <summary>
	/// Starts at 0, so the first SetPlayerName call with a live player always writes the label.
	/// </summary>
	private int m_playerLevel;

	/// <summary>
	/// Looked up lazily by ShowRewardAkkadNotice.
	/// </summary>
	private ExplorationLogicScript m_logic;

	private void Awake()
	{
		// Builds the lookup before Start, which reads the NormalGauge entry from it.
		this.InitGaugesList();

		// 태그 설정
		if( Engine.Instance.BattleTagSubClassId != ClassID.Invalid.RawValue && Engine.Instance.CombatType == CombatType.ProofTower)
		{
			isTagCombat = true;
			combatPCInfoContainer.gameObject.SetActive(true);
			tagCombatPCInfoContainer.gameObject.SetActive(false);
			tagChangeAnimator.enabled = false;
			m_confirmButtonLoopEffect.SetActive(true);
		}
	}

	// Use this for initialization
	void Start()
	{
		// Clears any targets registered before Start, so every target has to be registered again.
		m_targetViewDictionary.Clear();
		combatPCEXPGauge.gameObject.SetActive(false);
		// Assumes a NormalGauge entry exists, otherwise the indexer throws.
		var particle = m_combatGaugesList[CombatGaugeType.NormalGauge].gaugeObject.GetComponentInChildren<UIParticleSystem>();
		if (particle != null)
		{
			particle.UseParticleEnable = false;
		}
		
		this.InitGoodsData();
		
		this.InitChatButtonState();
		// Shows the network-state area only for combat types that CombatTypeHelper reports as
		// network play.
		if( CombatTypeHelper.IsNetworkPlay( Engine.Instance.CombatType ))
		{
			m_networkStateComponent.gameObject.SetActive( true );
		}
		// Async battles hide both league-rank icons by hiding their parent objects.
		if (Engine.Instance.CombatType == CombatType.AsyncBattle)
		{
			myLeagueRank.transform.parent.gameObject.SetActive(false);
			enemyLeagueRank.transform.parent.gameObject.SetActive(false);
		}
		
		// 태그 설정
		if(Engine.Instance.BattleTagSubClassId != ClassID.Invalid.RawValue && Engine.Instance.CombatType == CombatType.ProofTower ) 
		{
			// Fills the sub-character slot from the stored player info for the tag class.
			TagSubCharacterInfo(Engine.Instance.BattleTagSubClassId, Engine.Instance.GetPlayerInfo(Engine.Instance.BattleTagSubClassId).MaxHp);
		}

		m_dynamicBathInfo.Initialize();
	}

	public void OnDisable()
	{
		// Stops the cooldown coroutine and hides its visuals whenever the HUD is disabled.
		TagEndGame();
	}
	/// <summary>
	/// Polling refresh. Each callee compares against its cached value and writes only on change.
	/// </summary>
	public void UpdateTopBlockData()
	{
		this.SetPlayerName();
		this.UpdateGoldLabel();
		this.UpdateGetItemLabel();
	}

	private void InitChatButtonState()
	{
		// Chat is hidden in these four combat types and left as it is in all others.
		if( Engine.Instance.CombatType == CombatType.PvPLeague ||
			Engine.Instance.CombatType == CombatType.FreeForAll ||
			Engine.Instance.CombatType == CombatType.GuildBattle ||
			Engine.Instance.CombatType == CombatType.Tutorial )
		{
			chatEventButton.gameObject.SetActive( false );
		}
	}

	private void InitGaugesList()
	{
		m_combatGaugesList = new Dictionary<CombatGaugeType, CombatGauge>();
		for (int i = 0; i < combatGauges.Length; i++)
		{
			this.m_combatGaugesList.Add(combatGauges[i].gaugeType, combatGauges[i]);
		}
	}

	/// <summary>
	/// Hides every boss gauge, but keeps the raid gauge up in EliteRaid.
	/// </summary>
	public void DeactivateCombatTargetGameObjects()
	{
		for (int i = 0; i < combatGauges.Length; i++)
		{
			if (Engine.Instance.CombatType == CombatType.EliteRaid && combatGauges[i].gaugeType == CombatGaugeType.RaidGauge)
			{
				continue;
			}
			combatGauges[i].gaugeObject.SetActive(false);
		}
	}

	public bool IsContainTargetNetID(NetID id)
	{
		return m_targetViewDictionary.ContainsKey(id);
	}

	/// <summary>
	/// When visible, this activates the gauge for the target's type and registers the ID with -1.
	/// An ID that is already registered still gets its gauge activated, but is not added twice.
	/// When hidden, it only unregisters the ID; the gauge object stays active.
	/// </summary>
	public void TargetViewVisibleStatus(NetID netID, bool visible, bool useGroggyValue, bool isStatue, bool isMidBoss)
	{
		if (null == m_combatGaugesList)
		{
			return;
		}
		
		if (visible)
		{
			var currentGaugeType = GetCurrentGaugeType(useGroggyValue, isStatue, isMidBoss);
			m_combatGaugesList[currentGaugeType].gaugeObject.SetActive(true);
			if (m_targetViewDictionary.ContainsKey(netID))
			{
				return;
			}
			m_targetViewDictionary.Add(netID, -1);
		}
		else
		{
			if (!m_targetViewDictionary.ContainsKey(netID))
			{
				return;
			}
			m_targetViewDictionary.Remove(netID);
		}
	}

	/// <summary>
	/// hpRate counts bars, and its fractional part is the fill of the current bar. For hpRate 2.4:
	/// divideGauge is 3 and the index is 2, so sliders 0 and 1 are set to 1, slider 2 to 0.4,
	/// higher ones to 0, and the label reads "x3". For hpRate 2.0 the index is 1, that slider
	/// becomes 1.0 and the light is hidden. For hpRate 0 the index clamps to 0 and the label is
	/// empty. Calls for unregistered IDs or an unchanged HP are ignored.
	/// </summary>
	public void SetTargetData(NetID netID, int currentHp, string creatureName, bool useGroggyValue, bool isStatue, bool isMidBoss, float hpRate)
	{
		if (null == m_combatGaugesList)
		{
			return;
		}
		if (!m_targetViewDictionary.ContainsKey(netID))
		{
			return;
		}

		if (m_targetViewDictionary[netID] == currentHp)
		{
			return;
		}
		m_targetViewDictionary[netID] = currentHp;

		// Ceil turns a partly filled bar into a whole bar count. The Max on the next line keeps
		// the index at least 0 when hpRate is 0.
		int divideGauge		= (int)Mathf.Ceil(hpRate);
		int sliderGaugeIndex = Mathf.Max(0, divideGauge - 1);

		var currentGaugeType = GetCurrentGaugeType(useGroggyValue, isStatue, isMidBoss);
		var currentGauge = m_combatGaugesList[currentGaugeType];
		if (!m_combatGaugesList[currentGaugeType].gaugeObject.activeSelf)
		{
			m_combatGaugesList[currentGaugeType].gaugeObject.SetActive(true);
		}

		float posX = 0f;
		float posY = 0f;
		// The light's x offset is the bar width scaled by fill. Raid and mid-boss gauges keep posX
		// 0, so their light stays at local x 0.
		if (isStatue)
		{
			// 보구 시 게이지 이펙트 위치는 여기서 조정.
			posX = 398f;
			posY = 0f;
		}
		else if (!useGroggyValue && !isMidBoss)
		{
			posX = 393f;
			posY = 0f;
		}
		for (int i = 0; i < currentGauge.uiSliders.Length; ++i)
		{
			if (i > sliderGaugeIndex)
			{
				currentGauge.uiSliders[i].value = 0.0f;
			}
			else
			{
				currentGauge.uiSliders[i].value = 1.0f;
			}
		}
		currentGauge.titleLabel.text = creatureName;
		currentGauge.uiSliders[sliderGaugeIndex].value = hpRate - sliderGaugeIndex;
		// The light shows only for a fill strictly between 0.1 and 0.95. For fill 0.4 on a normal
		// gauge it sits at 393 × 0.4 = 157.2.
		bool overOne = hpRate - sliderGaugeIndex < 0.95f && hpRate - sliderGaugeIndex > 0.1f;
		if (currentGauge.lightObject != null)
		{
			currentGauge.lightObject.SetActive(overOne);
		}
		if (overOne && currentGauge.lightObject != null)
		{
			currentGauge.lightObject.transform.localPosition = new Vector3(posX * (hpRate - sliderGaugeIndex), posY, 0.0f);
		}
		// A single bar (index 0) shows no multiplier text.
		currentGauge.hpGraphNumberLabel.text = sliderGaugeIndex == 0 ? string.Empty : "x" + divideGauge;
	}

	/// <summary>
	/// The statue flag wins over groggy, and groggy wins over mid-boss. If no flag is set the
	/// result is NormalGauge.
	/// </summary>
	private CombatGaugeType GetCurrentGaugeType(bool useGroggyValue, bool isStatue, bool isMidBoss)
	{
		CombatGaugeType currentGauge = CombatGaugeType.NormalGauge;
		if (isStatue)
		{
			currentGauge = CombatGaugeType.ArtifactGauge;
		}
		else if (useGroggyValue)
		{
			currentGauge = CombatGaugeType.RaidGauge;
		}
		else if (isMidBoss)
		{
			currentGauge = CombatGaugeType.MidBossGauges;
		}
		return currentGauge;
	}

	/// <summary>
	/// The sliders show the remaining amount, 1 − percent. For percent 0.3 both read 0.7. Above 0.8
	/// both bar sprites switch to the second art. Hiding returns before any values are touched.
	/// </summary>
	public void SetTargetGroggyData(bool visible, float percent)
	{
		groggyGauge.gameObject.SetActive(visible);

		if (!visible)
		{
			return;
		}

		float shadomPercent = 1.0f - percent;

		groggyGauge.value = shadomPercent;
		groggyGaugeShadow.value = shadomPercent;

		if (percent <= 0.8f)
		{
			groggyProgressBarSprite0.spriteName = "Raid_groggyGage_bar01";
			groggyProgressBarSprite1.spriteName = "Raid_groggyGage_bar01";
		}
		else
		{
			groggyProgressBarSprite0.spriteName = "Raid_groggyGage_bar02";
			groggyProgressBarSprite1.spriteName = "Raid_groggyGage_bar02";
		}
	}

	#region PVPGUagesMethods

	public void SetActivePvpGaugeObject(bool val)
	{
		pvpVSGameObject.SetActive(val);
	}

	public void SetPvpTimer(string value)
	{
		pvpTimerLabel.text = value;
	}

	/// <summary>
	/// Guardian levels get the guardian frame texture and the rest get the plain frame.
	/// SetEnemyInfo mirrors this for the enemy side.
	/// </summary>
	public void SetAllieInfo(CreatureInfo info, int classId)
	{
		allieNameLabel.text = info.CreatureName;
		alliePortrait.SetTextureName(UIUnitConverter.GetIconTextureSpriteByClassID(classId));
		string framName = info.Level.IsGuardianLevel() ? "cha_thumb_frame_Guardian" : "cha_thumb_frame";
		allieFrameLoader.SetTextureName(framName);
		m_allieLevelBackground.SetData(info.Level);
	}

	public void SetEnemyInfo(CreatureInfo info, int classId)
	{
		enemyNameLabel.text = info.CreatureName;
		enemyPortrait.SetTextureName(UIUnitConverter.GetIconTextureSpriteByClassID(classId));
		string framName = info.Level.IsGuardianLevel() ? "cha_thumb_frame_Guardian" : "cha_thumb_frame";
		enemyFrameLoader.SetTextureName(framName);
		m_enemyLevelBackground.SetData(info.Level);
	}

	public void SetLeagueRankIcon(string myLeagueIconURL, string enemyLeagueIconUrl)
	{
		myLeagueRank.SetTextureName(myLeagueIconURL);
		enemyLeagueRank.SetTextureName(enemyLeagueIconUrl);
	}

	/// <summary>
	/// _value is a 0..1 fraction. For 0.456 the label reads "46 %". Between 0.133 and 0.918 the
	/// light sits at −255 + 255 × value, so 0.5 gives −127.5, and outside that range it is hidden.
	/// </summary>
	public void SetAllieGauge(float _value)
	{
		allieGauge.value = _value;
		allieHpLabel.text = GetGaugeInfo(_value * 100) + " %";
		if (_value <= 0.918 && _value >= 0.133)
		{
			allieLight.gameObject.SetActive(true);
			allieLight.transform.localPosition = new Vector3( -255 - -255 * _value, 0 , 0);
		}
		else
		{
			allieLight.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors the ally gauge from the right side. The light x is 255 − 255 × value, so 0.5 gives
	/// 127.5.
	/// </summary>
	public void SetEnermyGauge(float _value)
	{
		enermyGauge.value = _value;
		enemyHpLabel.text = GetGaugeInfo(_value * 100) + " %";
		
		if (_value <= 0.918 && _value >= 0.133)
		{
			enermyLight.gameObject.SetActive(true);
			enermyLight.transform.localPosition = new Vector3(255 - 255 * _value, 0, 0);
		}
		else
		{
			enermyLight.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rounds a percentage up, so any nonzero HP shows at least 1. For example 0.3 gives 1, 45.2
	/// gives 46 and 0 stays 0.
	/// </summary>
	private float GetGaugeInfo( float value )
	{
		if( value == 0 )
			return 0;

		if(value < 1)
		{
			return 1;
		}

		return Mathf.Ceil(value);
	}

	#endregion

	/// <summary>
	/// Writes the level number and gradient, not a name, on whichever player container is active.
	/// It returns when there is no player or the level has not changed. Levels above
	/// Max_Class_Level get the warm gradient and all others get white to grey.
	/// </summary>
	private void SetPlayerName()
	{
		CreatureScript playerScript = Engine.Instance.Player;
		if(playerScript == null || m_playerLevel == playerScript.Stat.Level.RawValue) return;

		m_playerLevel = playerScript.Stat.Level.RawValue;

		if (combatPCInfoContainer.gameObject.activeSelf )
		{
			playerLevelLabel.text = playerScript.Stat.Level.DisplayValue.ToString();
			if (m_playerLevel > FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)		// 가디언 레벨부터 경험치 테이블을 위해 색상 변경
			{
				playerLevelLabel.gradientTop = new Color32(255, 235, 188, 255);
				playerLevelLabel.gradientBottom = new Color32(189, 135, 69, 255);
			}
			else
			{
				playerLevelLabel.gradientTop = Color.white;
				playerLevelLabel.gradientBottom = new Color32(179, 179, 179, 255);
			}
		}
		else
		{
			tagPlayerLevelLabel.text = playerScript.Stat.Level.DisplayValue.ToString();
			if (m_playerLevel > FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)		// 가디언 레벨부터 경험치 테이블을 위해 색상 변경
			{
				tagPlayerLevelLabel.gradientTop = new Color32(255, 235, 188, 255);
				tagPlayerLevelLabel.gradientBottom = new Color32(189, 135, 69, 255);
			}
			else
			{
				tagPlayerLevelLabel.gradientTop = Color.white;
				tagPlayerLevelLabel.gradientBottom = new Color32(179, 179, 179, 255);
			}
		}
	}

	/// <summary>
	/// Levels up to Max_Class_Level use the first status sprite and the plain frame. Higher levels
	/// use the second sprite and the guardian frame. Only the container that is active gets
	/// updated.
	/// </summary>
	public void SetPlayerIconTexture(int classID)
	{
		if( combatPCInfoContainer.activeSelf )
		{
			playerIconTexture.SetTextureName( UIUnitConverter.GetPCJobTextureName(classID));
			playerInfoFrameSprite.spriteName = 
				Engine.Instance.PlayerInfo.Level <= new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value) ? 
				"ch_status_00" : "ch_status_01";
			string textureName =
				Engine.Instance.PlayerInfo.Level <= new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)
				? "cha_thumb_frame" : "cha_thumb_frame_Guardian"; 
			playerIconFrameTexture.SetTextureName(textureName);
		}
		else
		{
			tagPlayerIconTexture.SetTextureName(UIUnitConverter.GetPCJobTextureName(classID));
			tagPlayerInfoFrameSprite.spriteName = 
				Engine.Instance.PlayerInfo.Level <= new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value) ? 
				"ch_status_00" : "ch_status_01";
			string textureName =
				Engine.Instance.PlayerInfo.Level <= new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)
				? "cha_thumb_frame" : "cha_thumb_frame_Guardian"; 
			tagPlayerIconFrameTexture.SetTextureName(textureName);
		}
	}

	public void SetEXPGauge(float val)
	{
		combatPCEXPGauge.value = val;
	}
	
	/// <summary>
	/// Only the active container's bar changes, so the hidden one keeps its old value.
	/// </summary>
	public void SetHPGauge(float _value)
	{	
		if(combatPCInfoContainer.gameObject.activeSelf)
		{
			combatPCHPGauge.value = _value;
		}
		else
		{
			tagCombatPCHPGauge.value = _value;
		}
	}

	/// <summary>
	/// Because "##,###" turns 0 into an empty string, 0 is written out as a literal. FreeForAll and
	/// GuildBattle show a percentage from integer division: 1234 HP of 5000 gives 24 %, and 30 of
	/// 5000 gives 0, which is raised to 1 %. Other modes show "current / max". In the percentage
	/// path, maxValue must be nonzero whenever value is nonzero, or the integer division throws.
	/// </summary>
	public void SetHPLabel(int value, int maxValue)
	{
		string hp = (value == 0) ? "0" : value.ToString("##,###");

		if( Engine.Instance.CombatType == CombatType.FreeForAll ||	
			Engine.Instance.CombatType == CombatType.GuildBattle )
		{
			float percent = 0f;
			if( value != 0 )
			{
				float	hpPercent = value * 100 / maxValue;
				percent = (hpPercent < 1.0f) ? 1.0f : hpPercent;
			}
						
			if(combatPCInfoContainer.gameObject.activeSelf)
				playerHpLabel.text = string.Format("{0} %", Mathf.Floor(percent));
			else
				tagPlayerHpLabel.text = string.Format("{0} %", Mathf.Floor(percent));
		}
		else if(combatPCInfoContainer.gameObject.activeSelf)
		{
			playerHpLabel.text = hp + " / " + maxValue.ToString("##,###");
		}
		else
		{
			tagPlayerHpLabel.text = hp + " / " + maxValue.ToString("##,###");
		}
	}

	/// <summary>
	/// Switches both player containers and the EXP bar together. Calling it with true therefore
	/// shows the main and tag panels at the same time.
	/// </summary>
	public void SetActiveCombatPCGauge(bool val)
	{
		combatPCInfoContainer.gameObject.SetActive(val);
		tagCombatPCInfoContainer.gameObject.SetActive(val);
		combatPCEXPGauge.gameObject.SetActive(val);
	}

	public void SetIsTagCombat(bool isTag)
	{
		isTagCombat = isTag;
	}

	public bool GetIsTagCombat()
	{
		return isTagCombat;	
	}

	/// <summary>
	/// Runs when a swap happens. It shifts depths for the swap animation, locks further swaps,
	/// hides the ready visuals, shows the new main and sub characters, then restarts the cooldown
	/// timer, stopping any running one first.
	/// </summary>
	public void TagUIrefresh(CreatureScript outCreatureScript ,CreatureScript inCreatureScript)
	{
		TagCharacterChangeDepth();
		SetIsTagCombat(false);
		tagChangeAnimator.enabled = true;
		tagTimerLabel.gameObject.SetActive(false);
		m_confirmButtonLoopEffect.SetActive(false);
		m_coolTimeLine.gameObject.SetActive(false);
		TagChangeCharacterInfo(outCreatureScript, inCreatureScript);

		if (isTagTimeCoroutine != null)
		{
			StopCoroutine(isTagTimeCoroutine);
		}

		isTagTimeCoroutine = null;
		isTagTimeCoroutine = StartCoroutine(TagTimer());
	}

	/// <summary>
	/// Acts only when a swap is allowed and the top block is visible (alpha above 0.005). It asks
	/// the HUD scene to swap, then spawns hit effects on both icons. Depths are set only when the
	/// sub effect has a particle system.
	/// </summary>
	public void OnTagChangeButton()
	{
		if( GetIsTagCombat() && topBlockObject.GetComponent<UISprite>().alpha > 0.005f )
		{
			Engine.Instance.UIContainer.CombatHUDScene.OnTagChange(Engine.Instance.Player.ClassID);

			// 버튼 액티브 이펙트
			GameObject mainButtonEffect = NGUITools.AddChild(tagPlayerIconTexture.gameObject, m_confirmButtonMainHitEffect);
			GameObject subButtonEffect = NGUITools.AddChild(tagSubPlayerIconDelayTexture.gameObject, m_confirmButtonSubHitEffect);
			UIParticleSystem mainPtc = mainButtonEffect.GetComponent<UIParticleSystem>();
			UIParticleSystem subPtc = subButtonEffect.GetComponent<UIParticleSystem>();

			if(subPtc != null)
			{
				mainPtc.depth = NGUITools.CalculateNextDepth(tagPlayerIconTexture.gameObject);
				mainPtc.UseParticleEnable = true;
				subPtc.depth = NGUITools.CalculateNextDepth(tagSubPlayerIconDelayTexture.gameObject);
				subPtc.UseParticleEnable = true;
			}
		}
		
	}

	/// <summary>
	/// Refreshes the main slot from the current player. An invalid class ID leaves the panel
	/// unchanged.
	/// </summary>
	public void TagMainCharacterInfo()
	{
		if(Engine.Instance.Player.ClassID == ClassID.Invalid.RawValue) return;

		SetPlayerIconTexture(Engine.Instance.Player.ClassID);
		SetHPGauge(Engine.Instance.Player.HpRate);
		SetHPLabel(Engine.Instance.Player.Hp.RawValue, Engine.Instance.Player.Stat.TotalMaxHp.Int);
	}

	/// <summary>
	/// gauge is written straight into the sub HP sprite's fillAmount, so the caller controls its
	/// scale.
	/// </summary>
	public void TagSubCharacterInfo(int classID, float gauge)
	{
		if(classID == ClassID.Invalid.RawValue) return;

		tagSubCombatPCHPGauge.fillAmount = gauge;
		tagSubPlayerIconTexture.SetTextureName(UIUnitConverter.GetPCJobTextureName(classID));
		tagSubPlayerIconDelayTexture.SetTextureName(UIUnitConverter.GetPCJobTextureName(classID));
	}

	/// <summary>
	/// The incoming creature takes the main slot (icon and HP bar) and the outgoing one takes the
	/// sub slot. The HP text comes from Engine.Instance.Player, not from inCreatureScript.
	/// </summary>
	public void TagChangeCharacterInfo(CreatureScript outCreatureScript,CreatureScript inCreatureScript)
	{
		// 다른 캐릭터 정보 변경
		SetPlayerIconTexture(inCreatureScript.ClassID);
		SetHPGauge(inCreatureScript.HpRate);
		SetHPLabel(Engine.Instance.Player.Hp.RawValue, Engine.Instance.Player.Stat.TotalMaxHp.Int);

		// 다른 캐릭터 정보 변경
		tagSubCombatPCHPGauge.fillAmount = outCreatureScript.HpRate;
		tagSubPlayerIconTexture.SetTextureName(UIUnitConverter.GetPCJobTextureName(outCreatureScript.ClassID));
		tagSubPlayerIconDelayTexture.SetTextureName(UIUnitConverter.GetPCJobTextureName(outCreatureScript.ClassID));
	}

	/// <summary>
	/// At sub-frame depth 23 this only enables the animator. Otherwise it raises the tag panel by 4
	/// and lowers the three sub-slot widgets by 4. TagTimerEnd applies the reverse shift of 4.
	/// </summary>
	private void TagCharacterChangeDepth()
	{
		if(tagSubPlayerFrameSprite.depth == 23)
		{
			tagChangeAnimator.enabled = true;
		}
		else
		{
			tagChangeAnimator.enabled = true;
			m_tagPanel.depth = m_tagPanel.depth + 4;
			tagSubPlayerFrameSprite.depth = tagSubPlayerFrameSprite.GetComponent<UISprite>().depth - 4;
			tagSubPlayerIconTexture.GetComponent<UITexture>().depth = tagSubPlayerIconTexture.GetComponent<UITexture>().depth - 4;
			tagSubPlayerIconDelayTexture.GetComponent<UITexture>().depth = tagSubPlayerIconDelayTexture.GetComponent<UITexture>().depth - 4;
		}
	}

	/// <summary>
	/// Counts the cooldown down in 0.1 s steps, so a 10 s change time takes about 100 iterations.
	/// The sub icon fills from 0 to (TagTime − coolTime) / TagTime. A change time of 0 skips the
	/// loop and ends at once.
	/// </summary>
	private IEnumerator TagTimer()
	{
		float TagTime = Engine.Instance.DataManager.m_tagChangeTime;
		float coolTime = Engine.Instance.DataManager.m_tagChangeTime;
		tagSubPlayerIconTexture.gameObject.GetComponent<UITexture>().fillAmount = 0.0f;
		m_confirmButtonLoopEffect.SetActive(false);
		tagChangeIconSprite.gameObject.SetActive(true);
		
		m_coolTimeLine.gameObject.SetActive(true);

		while (coolTime > 0f)
		{
			// 쿨타임 이미지 채우기
			float percentage = (TagTime - coolTime) / (TagTime);
			var texture = tagSubPlayerIconTexture.gameObject.GetComponent<UITexture>(); 
			texture.fillAmount = percentage;
			// 쿨타임 이펙트 텍스쳐 움직이기 
			float effectY = (texture.height - 13) * percentage;  
			if(m_coolTimeLine.activeSelf)
				m_coolTimeLine.transform.localPosition = 
					new Vector3(m_coolTimeLine.transform.localPosition.x, effectY - 33f, m_coolTimeLine.transform.localPosition.z);

			// The countdown text appears once the remaining time drops to the delay time. It shows
			// whole seconds truncated, so 2.7 shows "2".
			if (coolTime <= Engine.Instance.DataManager.m_tagDelayTime)
			{
				if (!tagTimerLabel.gameObject.activeSelf)
				{
					tagTimerLabel.gameObject.SetActive(true);
				}
				var tempTime = (int)coolTime;
				tagTimerLabel.text = tempTime.ToString();
			}

			yield return new WaitForSeconds(0.1f);
			coolTime -= 0.1f;	
		}
		TagTimerEnd();
	}

	/// <summary>
	/// Plays the ready effect on the sub icon, hides the countdown and cooldown line, and allows
	/// swapping again. The loop effect returns only if the top block is visible.
	/// </summary>
	private void TagTimerEnd()
	{
		GameObject subButtonEffect = NGUITools.AddChild(tagSubPlayerIconDelayTexture.gameObject, m_skillEffectActive);
		UIParticleSystem subPtc = subButtonEffect.GetComponent<UIParticleSystem>();
		if (subPtc != null)
		{
			subPtc.depth = NGUITools.CalculateNextDepth(tagSubPlayerIconDelayTexture.gameObject);
			subPtc.UseParticleEnable = true;
		}

		if (tagTimerLabel.gameObject.activeSelf)
		{
			tagTimerLabel.gameObject.SetActive(false);
		}

		this.SetIsTagCombat(true);
		tagChangeAnimator.enabled = true;
		m_coolTimeLine.gameObject.SetActive(false);
		tagChangeIconSprite.gameObject.SetActive(false);
		if( topBlockObject.GetComponent<UISprite>().alpha > 0.005f )
		{
			m_confirmButtonLoopEffect.SetActive(true);
		}

		// 애니메이션 켜질때 변경한 depth 고루기
		m_tagPanel.depth = m_tagPanel.depth - 4;
		tagSubPlayerFrameSprite.depth = tagSubPlayerFrameSprite.GetComponent<UISprite>().depth + 4;
		tagSubPlayerIconTexture.GetComponent<UITexture>().depth = tagSubPlayerIconTexture.GetComponent<UITexture>().depth + 4;
		tagSubPlayerIconDelayTexture.GetComponent<UITexture>().depth = tagSubPlayerIconDelayTexture.GetComponent<UITexture>().depth + 4;
	}

	/// <summary>
	/// The loop effect shows only while a swap is allowed and the caller asks for it. Any other
	/// combination hides it.
	/// </summary>
	public void TagEffectState(bool state)
	{
		if( GetIsTagCombat() && state )
		{
			m_confirmButtonLoopEffect.SetActive(true);
		}
		else
		{
			m_confirmButtonLoopEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Can be called more than once. It stops the timer and hides the cooldown visuals without
	/// running TagTimerEnd, so swapping stays locked if a cooldown was in progress.
	/// </summary>
	public void TagEndGame()
	{
		if (isTagTimeCoroutine != null)
		{
			StopCoroutine(isTagTimeCoroutine);
		}

		isTagTimeCoroutine = null;

		if(m_confirmButtonLoopEffect.activeSelf)
		{
			m_confirmButtonLoopEffect.SetActive(false);
		}

		if (tagTimerLabel.gameObject.activeSelf)
		{
			tagTimerLabel.gameObject.SetActive(false);
		}

		if (m_coolTimeLine.gameObject.activeSelf)
		{
			m_coolTimeLine.gameObject.SetActive(false);
		}

	}
	#region 다이나믹 배치 UI
	
	/// <summary>
	/// Resets the earned counters; m_earnHonorPoint is not reset here. Exploration uses the small
	/// gold label and the akkad label. Other modes use the main gold label and the item count, with
	/// the honor icon in InfinityTower and the gold icon otherwise.
	/// </summary>
	private void InitGoodsData()
	{
		m_earnGold = 0L;
		m_earnItems = 0;
		m_earnAkkad = 0;
		if(Engine.Instance.CombatType == CombatType.Exploration) // 탐험의 경우 두곳에서 터치해서 주머니를 사용하기 위함.
		{
			this.goldSmallLabel.text = "0";
			this.akkadLabel.text = "0";
		}
		else
		{
			// "##,###" formats 0 as an empty string, so the fallback writes "0". The same pattern
			// recurs in UpdateGoldLabel.
			this.goldLabel.text = m_earnGold.ToString("##,###") != string.Empty ? m_earnGold.ToString("##,###") : "0";
			this.getItemCountLabel.text = "0";
			if (Engine.Instance.CombatType == CombatType.InfinityTower)
			{
				goodsSprite.spriteName = "HonorIcon";
			}
			else
			{
				goodsSprite.spriteName = "GoldIcon";
			}
		}
	}
	
	public void SetActiveGoodsContainer(bool isActive)
	{
		m_dynamicBathInfo.SetActive( isActive );
	}
	#endregion
	/// <summary>
	/// Picks the source by combat type: honor points in InfinityTower, gold and akkad in
	/// Exploration, and total win gold otherwise. Each label is rewritten only when its cached
	/// value changes.
	/// </summary>
	private void UpdateGoldLabel()
	{
		switch (Engine.Instance.CombatType)
		{
			case CombatType.InfinityTower:
			{
				int honorPoint = Engine.Instance.CombatRecorder.HonorPoint;
				if (this.m_earnHonorPoint != honorPoint)
				{
					m_earnHonorPoint = honorPoint;
					this.goldLabel.text = m_earnHonorPoint.ToString("##,###") != string.Empty ? m_earnHonorPoint.ToString("##,###") : "0";
				}
			}
				break;
			case CombatType.Exploration:
			{
				Gold TotalGold = Engine.Instance.CombatRecorder.GetTotalWinGold();
				long goldValue = TotalGold.RawValue;
				if (this.m_earnGold != goldValue)
				{
					m_earnGold = goldValue;
					this.goldSmallLabel.text = m_earnGold.ToString("##,###") != string.Empty ? m_earnGold.ToString("##,###") : "0";
				}

				// 골드는 미리 표시하는게 맞아보임
				int akkad = Engine.Instance.CombatRecorder.ExplorationAkkadCount;
				if (m_earnAkkad != akkad)
				{
					// Only increases raise a notice. Going from 3 to 5 shows 2, while a drop just
					// updates the label.
					if(m_earnAkkad < akkad) // 추가되었을 때만 추가량 표시하기 위함.
					{
						int diff = akkad - m_earnAkkad;
						ShowRewardAkkadNotice(diff);
					}
					m_earnAkkad = akkad;
					this.akkadLabel.text = m_earnAkkad.ToString("##,###") != string.Empty ? m_earnAkkad.ToString("##,###") : "0";
				}
			}
				break;
			default:
			{
				long goldValue = Engine.Instance.CombatRecorder.GetTotalWinGold().RawValue;
				if (this.m_earnGold != goldValue)
				{
					m_earnGold = goldValue;
					this.goldLabel.text = m_earnGold.ToString("##,###") != string.Empty ? m_earnGold.ToString("##,###") : "0";
				}
			}
				break;
		}
	}

	/// <summary>
	/// Finds the exploration logic on first use and searches again on each call while none is
	/// found. Without it the notice is dropped.
	/// </summary>
	public void ShowRewardAkkadNotice(int value)
	{
		if (m_logic == null)
		{
			m_logic = FindObjectOfType<ExplorationLogicScript>();
		}
		RewardInfo reward = new RewardInfo( RewardType.Akkad, value );

		// 연출이 표시 되어야 이벤트가 발생 하는 형식이므로 없이 넘어감
		if (m_logic != null)
		{
			m_logic.m_uiNotice.AddNoticeQueue(reward);
		}
	}

	private void UpdateGetItemLabel()
	{
		// Counts the recorder's item array length, not item quantities.
		int runEarnItems = Engine.Instance.CombatRecorder.GetItems.Length;
		if (m_earnItems != runEarnItems)
		{
			m_earnItems = runEarnItems;
			getItemCountLabel.text = (m_earnItems != 0 ? m_earnItems.ToString("##,###") : "0");
		}
	}

	#region Multikill

	/// <summary>
	/// The effects currently on screen. Both are destroyed before new ones are spawned, so at most
	/// one of each exists.
	/// </summary>
	private MultiKillComponent multiKillEff;
	private MultiKillComponent multiKillMaxEff;

	/// <summary>
	/// Negative counts are ignored. Counts 1 to 5 get their own text, and 0 or anything above 5
	/// gets the sixth text. The tier passed on is clamped to 0..6. Only a count of exactly 6 also
	/// schedules the max effect; 7 or more show tier 6 without it.
	/// </summary>
	public void ShowMultiKillEffect(int killCount)
	{
		if (killCount < 0)
		{
			return;
		}
		
		// 사용한 이펙트 있을시 해당 이펙트 먼저 삭제
		if(multiKillEff != null)
		{
			Destroy(multiKillEff.gameObject);
			multiKillEff = null;
		}
		if (multiKillMaxEff != null)
		{
			Destroy(multiKillMaxEff.gameObject);
			multiKillMaxEff = null;
		}
		string	description;
		switch(killCount)
		{
		case 1:		description = UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKill1);		break;
		case 2:		description = UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKill2);		break;
		case 3:		description = UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKill3);		break;
		case 4:		description = UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKill4);		break;
		case 5:		description = UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKill5);		break;
		default:	description = UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKill6);		break;
		}

		multiKillEff = Instantiate( Engine.Instance.DataManager.m_multiKillEffect );
		multiKillEff.transform.parent = m_multiKillPosition;
		multiKillEff.transform.localPosition = Vector3.zero;
		multiKillEff.transform.localScale = Vector3.one;

		multiKillEff.AttachEffect(Mathf.Clamp(killCount, 0, 6), description, false);

		if (killCount == 6) // 6이면 5킬 이펙트 보여준 후 삭제하고 10킬 이펙트 연출.
		{
			ShowMultiKillMaxEffect();
		}
	}

	private void ShowMultiKillMaxEffect() 
	{
		StartCoroutine(ShowMultiKillMaxEffectCo());
	}

	/// <summary>
	/// After 1.5 s it replaces any shown effect with the max effect at tier 6. The true flag passed
	/// to AttachEffect is used only here.
	/// </summary>
	private IEnumerator ShowMultiKillMaxEffectCo()
	{
		yield return new WaitForSeconds(1.5f);

		if(multiKillEff!= null)
		{

			Destroy(multiKillEff.gameObject);
			multiKillEff = null;
		}
		if (multiKillMaxEff != null)
		{
			Destroy(multiKillMaxEff.gameObject);
			multiKillMaxEff = null;
		}
		multiKillMaxEff = Instantiate(Engine.Instance.DataManager.m_multiKillEffect);
		multiKillMaxEff.transform.parent = m_multiKillPosition;
		multiKillMaxEff.transform.localPosition = Vector3.zero;
		multiKillMaxEff.transform.localScale = Vector3.one;
		multiKillMaxEff.AttachEffect(6, UIStringDatas.GetStringData(UIStringDatas.StringData.CombatHudSceneMultiKillMax), true);
	}
	#endregion
	#region ComboKill
	/// <summary>
	/// Holds one combo banner's arguments so it can be shown later.
	/// </summary>
	private class ComboKillContents
	{
		public string Title;
		public string Info;
		public string Reward;
		public bool Type;
		
		public ComboKillContents(string title, string info, string reward, bool type)	
		{
			Title = title;
			Info = info;
			Reward = reward;
			Type = type;
		}
	}

	/// <summary>
	/// One reserved slot, so a newer pending banner overwrites an older one. m_nowShowingResult is
	/// true while a banner is on screen.
	/// </summary>
	private ComboKillContents m_reservedComboKillContents;
	private bool m_nowShowingResult;

	/// <summary>
	/// Banners are dropped while interactive UI is hidden. While one is showing, the new one is
	/// reserved; otherwise it is shown and any reservation is discarded.
	/// </summary>
	private void ComboKillComponentState(string title, string info, string reward, bool type)
	{
		if (Engine.Instance.HideInteractiveUI)
		{
			return;
		}

		if (m_nowShowingResult)
		{
			m_reservedComboKillContents = new ComboKillContents(title, info, reward, type);
		}
		else
		{
			DisplayComboKillState(title, info, reward, type);
			m_reservedComboKillContents = null;
		}
	}

	private void DisplayComboKillState(string title, string info, string reward, bool type)
	{
		m_nowShowingResult = true;
		// The component stays inactive when the UI is hidden, but the banner still counts as
		// showing.
		comboKillComponent.gameObject.SetActive(!Engine.Instance.IsHideUI);
		comboKillComponent.OnEventFinished += ComboKillComponentReset; 
		comboKillComponent.SetData(title, info, reward);
		comboKillComponent.BackGroundState(type);
	}

	/// <summary>
	/// Runs when the component's event finishes. It hides the banner and shows the reserved one if
	/// any.
	/// </summary>
	private void ComboKillComponentReset()
	{
		comboKillComponent.gameObject.SetActive(false);
		if (m_reservedComboKillContents != null)
		{
			DisplayComboKillState(m_reservedComboKillContents.Title, m_reservedComboKillContents.Info,
				m_reservedComboKillContents.Reward, m_reservedComboKillContents.Type);
			m_reservedComboKillContents = null;
		}
		m_nowShowingResult = false;
	}
	
	/// <summary>
	/// A zero combo value is ignored. SetComboComponent passes the same data without this check.
	/// </summary>
	public void ComboData(int _value, bool _effectType, int killNumber = 0, int executionNumber = 0, int flurryKillNumber = 0, float durationTime = 3f)
	{
		if(_value == 0)
		{
			return;
		}

		comboComponent.SetData(_value, _effectType, killNumber, executionNumber, flurryKillNumber, durationTime);
	}

	/// <summary>
	/// Types 0 to 3 choose the title. Types 0 and 1 report EXP with the false background, and types
	/// 2 and 3 report gold with the true background. Any other type shows nothing. The bracketed
	/// hex and "[-]" are NGUI colour tags around the kill count.
	/// </summary>
	public void SetComboResult(int type, int result, int appendValue)
	{
		if (type == 0)
		{
			ComboKillComponentState(
				UIStringDatas.GetStringData(UIStringDatas.StringData.ComboKill),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Monster) + " [FFAE66]" + result +
				"[-] " + UIStringDatas.GetStringData(UIStringDatas.StringData.CountKill),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Exp) + " + " + appendValue, false);
		}
		else if (type == 1)
		{
			ComboKillComponentState(
				UIStringDatas.GetStringData(UIStringDatas.StringData.Massacre),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Monster) + " [FFAE66]" + result + 
				"[-] " + UIStringDatas.GetStringData(UIStringDatas.StringData.CountKill),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Exp) + " + " + appendValue, false);
		}
		else if (type == 2)
		{
			ComboKillComponentState(
				UIStringDatas.GetStringData(UIStringDatas.StringData.Smash),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Monster) + " [FFAE66]" + result +
				"[-] " + UIStringDatas.GetStringData(UIStringDatas.StringData.CountKill),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Gold) + " + " + appendValue, true);
		}
		else if (type == 3)
		{
			ComboKillComponentState(
				UIStringDatas.GetStringData(UIStringDatas.StringData.Annihilate),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Monster) + " [FFAE66]" + result +
				"[-] " + UIStringDatas.GetStringData(UIStringDatas.StringData.CountKill),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Gold) + " + " + appendValue, true);
		}
	}

	public void SetComboComponent(int value, bool effectType, int killNumber, int executionNumber, int flurryKillNumber, float durationTime)
	{
		comboComponent.SetData(value, effectType, killNumber, executionNumber, flurryKillNumber, durationTime);
	}
	#endregion
	
}
