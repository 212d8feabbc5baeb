/*
 * Drives the in-game top bar: it shows gold, gem, honor, Akkad, guild point and ticket counts,
 * routes clicks to shop, mail, chat and exit handlers, and shows tooltips on press. SetData
 * installs the exit, shop and mailbox callbacks and picks which badges and ticket icon show.
 * Update then polls the inventory, guild, ticket and mailbox managers every frame and rewrites a
 * label only when its cached value changes. Chat badge state arrives through the ChatManager
 * event, which is subscribed only while the bar is enabled.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using UnityEngine;

/// <summary>
/// 인게임에서쓰는 상단 재화, 뒤로가기 메뉴입니다. 캐릭터 정보는 최대한 건들지 않으려고 제외시켰습니다.
/// </summary>
public class TopGoodsBar : MonoBehaviour
{
	/// <summary>
	/// 티켓 툴팁 위치 고정
	/// </summary>
	const float ToolTipXPosFix = -90f;
	/// <summary>
	/// Both offsets are added to the computed tooltip anchor in ToolTipCreater; the Y offset places
	/// it 120 units below half the active height.
	/// </summary>
	const float ToolTipYPosFix = -120f;    

	[SerializeField]
	private UISprite m_ticketSprite;
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_ticketLabel;
	[SerializeField]
	private UILabel m_honorLabel;
	[SerializeField]
	private UILabel m_goldLabel;
	[SerializeField]
	private UILabel m_gemLabel;
	[SerializeField]
	private UILabel m_ticketTimer;
	[SerializeField]
	private UILabel m_guildPointLabel;
    [SerializeField]
    private UILabel m_akkadLabel;
	[SerializeField]
	private UIProgressBar m_ticketTimeProgressBar;
	[SerializeField]
	private UIButton m_exitButton;
	[SerializeField]
	private UIButton m_ticketButton;
	[SerializeField]
	private UIButton m_goldButton;
	[SerializeField]
	private UIButton m_gemButton;

	[Header("Shop")]
	[SerializeField]
	private UIButton m_ticketShopButton;
	[SerializeField]
	private UIButton m_goldShopButton;
	[SerializeField]
	private UIButton m_gemShopButton;
	[Header("Dialogs")]
	[SerializeField]
	private UIButton m_mailButton;
	[SerializeField]
	private UIButton m_chatButton;
	[SerializeField]
	private GameObject m_mailNewBadge;
	[SerializeField]
	private GameObject m_chatNewBadge;

	/// <summary>
	/// OnExit, GoShop and OnCloseMailBox are set through SetData, and CloseGoShop clears GoShop;
	/// OnExit and GoShop are null-checked before each call, while OnCloseMailBox is passed on to
	/// the mailbox as is.
	/// </summary>
	System.Action OnExit;
	protected System.Action<int> GoShop;
    /// <summary>
    /// Raised from Update with the new count each time the displayed ticket count is rewritten.
    /// </summary>
    public System.Action<int> TicketCountChange;
    System.Action OnCloseMailBox;

	/// <summary>
	/// Fetched from Engine.Instance at the start of Update while still null.
	/// </summary>
	InventoryManager m_inventoryManager;
	TicketManager m_ticketManager;
    GuildManager m_guildManager;

	/// <summary>
	/// Selects the branch Update runs: PVE reads the user PVE ticket into the normal labels, while
	/// any other type reads that type's count into the challenge-mode labels. It is changed only by
	/// ShowTicketCount.
	/// </summary>
	ServerLibrary.Packets.TicketType m_ticketType = TicketType.PVE;

	/// <summary>
	/// Cached last displayed values; starting at -1 rather than 0 makes the first Update write each
	/// label even when the balance is zero.
	/// </summary>
	long m_gold = -1;
	long m_gem = -1;
	int m_currentHonor = -1;
    int m_currentAkkad = -1;
	int m_ticketCount = -1;
	int m_currentGuildPoint = -1;
	/// <summary>
	/// Last tooltip created by ToolTipCreater; DestroyTooltip fades it out on any click.
	/// </summary>
	TooltipRenderer m_toolTipRenderer;

	/// <summary>
	/// Shop tab indices passed to GoShop; they are set in the inspector, though a gem shop click
	/// forces GemTabTabNumber to 1.
	/// </summary>
	[SerializeField]
	private int TicketTabNumber;
	[SerializeField]
	private int GoldTabTabNumber;
	[SerializeField]
	private int GemTabTabNumber;
	
	[Space]
	[SerializeField]
	private UnityEngine.GameObject m_guildPointGameObject;
	[SerializeField]
	private UnityEngine.GameObject m_honorGameObject;
    [SerializeField]
    [Space]
    private GameObject m_akkadGameObject;
	
	/// <summary>
	/// 챌린지 모드 티켓 처리
	/// </summary>
	[SerializeField]
	private GameObject m_challengeModeTicket;
	[SerializeField]
	private UILabel m_ticketCountLabel;
	[SerializeField]
	private UILabel m_ticketTimerLabel;
	[SerializeField]
	private UIProgressBar m_timeProgressBar;	
    /// <summary>
    /// Last mail total seen by Update, compared each frame to decide whether the mail badge needs
    /// recomputing.
    /// </summary>
    private int m_mailBoxNewItemCount = 0;
	[SerializeField]
    private EventBadge m_eventBadge;
    [SerializeField]
    private GameObject m_tickerContainer;
    [SerializeField]
    private GameObject m_tickerContainerAll;
    /// <summary>
    /// X positions for the two ticket containers used by SetTicketContainerPosition: the 1X values
    /// pair with a right-aligned label and the 2X values with a centered one.
    /// </summary>
    [SerializeField]
    private float m_tickerContainer1X;
    [SerializeField]
    private float m_tickerContainer2X;
    [SerializeField]
    private float m_tickerContainerAll1X;
    [SerializeField]
    private float m_tickerContainerAll2X;

	/// <summary>
	/// Unscaled seconds left until the ticket timer text is rebuilt; it is reset to 1 after each
	/// rebuild, so the text changes about once a second.
	/// </summary>
	private float m_refreshTime;

	/// <summary>
	/// 최상위 부모의 Depth값, Depth를 밀어야될 경우 쓰임
	/// </summary>
	public int ParentDepth { get; set; }

	/// <summary>
	/// Paired with OnDisable, so a disabled bar stops receiving chat notifications.
	/// </summary>
	void OnEnable()
	{
		Engine.Instance.ChatManager.OnNewChat += SetNewChatBadge;
	}

	void OnDisable()
	{
		Engine.Instance.ChatManager.OnNewChat -= SetNewChatBadge;
	}

	/// <summary>
	/// Compares the clicked object with each button. The shop, mail and chat branches are mutually
	/// exclusive, the exit check runs separately, and every click ends by fading out the current
	/// tooltip.
	/// </summary>
	public void OnButtonClick(GameObject target)
	{
		if (target == m_ticketShopButton.gameObject)
		{
			if (GoShop != null)
			{
				GoShop(TicketTabNumber);
			}
		}
		else if (target == m_goldShopButton.gameObject)
		{
			if (GoShop != null)
			{
				GoShop(GoldTabTabNumber);
			}
		}
		else if (target == m_gemShopButton.gameObject)
		{
			// A gem shop click always opens tab 1 and overwrites the inspector value for later
			// clicks as well.
			if (GemTabTabNumber != 1)
			{
				GemTabTabNumber = 1;
			}

			if (GoShop != null)
			{
				GoShop(GemTabTabNumber);
			}
		}
		else if (target == m_mailButton.gameObject)
		{
			var mailbox = Engine.Instance.ContentsLogicManager.Get<MailBoxAction>();
			// Opens the mailbox with the callback given to SetData, which may be null.
			mailbox.Show(0, OnCloseMailBox);
		}
		else if (target == m_chatButton.gameObject)
		{
			ChatDialog chat = Engine.Instance.UIContainer.GetChatDialog;
		    if (chat != null)
		    {
				// Toggles the chat window, then reads WindowActivate again so the model collider
				// matches the new state; the read must therefore follow the toggle.
				chat.ChatWindowState(!chat.WindowActivate);
                chat.OnEnableModelCollider(chat.WindowActivate);
		    }
		}

		// Checked outside the chain above and guarded against a missing exit button. After OnExit
		// runs, a ChallengeDialog found in the scene rechecks its new mark.
		if (m_exitButton != null && target == m_exitButton.gameObject)
		{
			if (OnExit != null)
			{
				OnExit();
			}

		    ChallengeDialog dialog = FindObjectOfType<ChallengeDialog>();
		    if (dialog != null)
		    {
		        dialog.CheckNewMark();
		    }

		}
		DestroyTooltip();
	}

	/// <summary>
	/// Pressing a currency button or badge shows its tooltip; the index selects the description in
	/// ToolTipCreater, e.g. the gold button passes 1.
	/// </summary>
	public void OnButtonPress(GameObject target)
	{
		if (target == m_ticketButton.gameObject)
		{
			ToolTipCreater(target, 0);
		}
		else if (target == m_goldButton.gameObject)
		{
			ToolTipCreater(target, 1);
		}
		else if (target == m_gemButton.gameObject)
		{
			ToolTipCreater(target, 2);
		}
		else if (target == m_honorGameObject)
		{
			ToolTipCreater(target, 3);
		}
		else if (target == m_guildPointGameObject)
		{
			ToolTipCreater(target, 4);
		}
        else if (target == m_akkadGameObject)
        {
            ToolTipCreater(target, 5);
        }
	}

	public void OnButtonRelease(GameObject target)
	{
	}

	/// <summary>
	/// 생성된 툴팁을 제거 함
	/// </summary>
	private void DestroyTooltip()
	{
		// With no tooltip there is nothing to dismiss; otherwise the renderer's own click handler
		// fades it out immediately.
		if (m_toolTipRenderer == null)
		{
			return;
		}

		m_toolTipRenderer.OnButtonClick();
	}

	/// <summary>
	/// 버튼이 눌렀을 경우 툴팁을 생성
	/// </summary>
	void ToolTipCreater(GameObject target, int buttonIndex)
	{
        // Scales the button's world X by the camera's height/width ratio, e.g. 1080/1920 = 0.5625,
        // to map it into UI units together with half the manual width.
        float cameraRevisionValue = target.transform.position.x * ((float)UICameraSingleton.Camera.pixelHeight / UICameraSingleton.Camera.pixelWidth);
		float posX = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2;
		String desc;

		// Indices 0 to 4 map to fixed dialog table rows; any other index, including the Akkad
		// badge's 5, falls to the default row.
		switch (buttonIndex)
		{
			case 0:
				desc = DialogTable.Get(2902).Desc;
				break;
			case 1:
				desc = DialogTable.Get(2903).Desc;
				break;
			case 2:
				desc = DialogTable.Get(2904).Desc;
				break;
			case 3:
				desc = DialogTable.Get(2901).Desc;
				break;
			case 4:
				desc = DialogTable.Get(2906).Desc;
				break;
            default:
                desc = DialogTable.Get(2908).Desc;
                break;
		}

		float posY = Engine.Instance.UIRoot.GetComponent<UIRoot>().activeHeight / 2 + ToolTipYPosFix;
		UIContainer uiContainer = Engine.Instance.UIContainer;

        // Creates the tooltip with no arrow and no modal and a 2 second fade; e.g. manual width
        // 1280, button x 0.5 and ratio 0.5625 give 640 × 0.28125 − 90 = 90.
        m_toolTipRenderer = uiContainer.CreateTooltipRenderer(desc, (int)(posX * cameraRevisionValue + ToolTipXPosFix), (int)posY, false, false, 2f);
	}

	/// <summary>
	/// 티켓 컨테이너 위치 변경
	/// </summary>
	void SetTicketContainerPosition(GameObject container, UILabel ticketLabel, Boolean chkCenter, Boolean AllChk = true)
	{
        // AllChk selects the challenge-mode container positions and otherwise the PVE ones;
        // chkCenter centers the label, which callers use when the count is full and the timer text
        // is empty, and otherwise the label is right-aligned.
        if (AllChk)
        {
            if (chkCenter)
            {
                container.transform.localPosition = new Vector3(m_tickerContainerAll2X, container.transform.localPosition.y, container.transform.localPosition.z);
                ticketLabel.pivot = UIWidget.Pivot.Center;
            }
            else 
            {
                container.transform.localPosition = new Vector3(m_tickerContainerAll1X, container.transform.localPosition.y, container.transform.localPosition.z);
                ticketLabel.pivot = UIWidget.Pivot.Right;
            }
        }
        else
        {
            if (chkCenter)
            {
                container.transform.localPosition = new Vector3(m_tickerContainer2X, container.transform.localPosition.y, container.transform.localPosition.z);
                ticketLabel.pivot = UIWidget.Pivot.Center;
            }
            else 
            {
                container.transform.localPosition = new Vector3(m_tickerContainer1X, container.transform.localPosition.y, container.transform.localPosition.z);
                ticketLabel.pivot = UIWidget.Pivot.Right;
            }
        }

        
	}

	/// <summary>
	/// Switches the bar to daily-mission display: it hides the normal ticket button, removes the
	/// UIButtonIdentifier from honor and ticket so they stop raising press tooltips, and shows the
	/// challenge ticket as now/max.
	/// </summary>
	public void ShowDailyMissionCount(int now , int maxCount, Boolean showHonor = true)
	{
		//honor
		m_honorGameObject.gameObject.SetActive(showHonor);
	
        //ticket
        m_ticketButton.gameObject.SetActive(false);
        GameObject.Destroy(m_honorGameObject.gameObject.GetComponent<UIButtonIdentifier>());
		GameObject.Destroy(m_ticketButton.gameObject.GetComponent<UIButtonIdentifier>());

		m_challengeModeTicket.SetActive(true);
		m_ticketCountLabel.text = String.Format("{0}/{1}", now, maxCount);

		//ticket reheal 
		if (now < maxCount)
		{
            // Below the max, the recovery text shows and the label is right-aligned; at or above
            // it, the text is cleared and the label centered.
            m_ticketTimerLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidTicketRecovery);
            SetTicketContainerPosition(m_tickerContainerAll, m_ticketCountLabel , chkCenter: false , AllChk : true);
		}
		else
		{
			m_ticketTimerLabel.text = string.Empty;
            SetTicketContainerPosition(m_tickerContainerAll, m_ticketCountLabel, chkCenter: true, AllChk: true);
		}

		//progress bar
        m_timeProgressBar.value = (float)now / (int)maxCount;
	}

	/// <summary>
	/// Performs the same swap as ShowDailyMissionCount but keeps the honor tooltip when honor is
	/// shown, and stores the ticket type so Update fills the challenge-mode labels from then on.
	/// </summary>
	public void ShowTicketCount(TicketType type, Boolean showHonor = false)
	{
		//honor
		m_honorGameObject.gameObject.SetActive(showHonor);

        //ticket
        m_ticketButton.gameObject.SetActive(false);
		if (!showHonor)
        GameObject.Destroy(m_honorGameObject.gameObject.GetComponent<UIButtonIdentifier>());
		
		GameObject.Destroy(m_ticketButton.gameObject.GetComponent<UIButtonIdentifier>());

		m_challengeModeTicket.SetActive(true);
		m_ticketType = type;
	}

	/// <summary>
	/// Wires the callbacks; a null goShop hides the three shop buttons and the mail button. Badges
	/// are then initialized, and displayType decides which point badge and ticket icon show.
	/// </summary>
	public void SetData(string title, System.Action onExit, System.Action<int> goShop, System.Action onCloseMailBox = null, TopGoodsBarType displayType = TopGoodsBarType.NormalType)
	{
		m_titleLabel.text = title;
		OnExit = onExit;
		GoShop = goShop;
		OnCloseMailBox = onCloseMailBox;

		if (goShop == null)
		{
			SetActiveShopButton(false);
		}

		InitNewBadge();
		
        SetPointBadge(displayType);
		
        SetTicketType(displayType);
    }	

    /// <summary>
    /// Types without a case keep whatever sprite was set before; the icon is hidden only for
    /// DailyMissionType.
    /// </summary>
    private void SetTicketType(TopGoodsBarType type)
    {
        switch (type)
        {
            case TopGoodsBarType.RaidType:
                m_ticketSprite.spriteName = "TopBar_ticketicon_raid";
                break;
            case TopGoodsBarType.LeagueType:
                m_ticketSprite.spriteName = "TopBar_ticketicon_leaguebattle";
                break;
            case TopGoodsBarType.FreeForAllType:
                m_ticketSprite.spriteName = "TopBar_ticketicon_battleroyale";
                break;
            case TopGoodsBarType.AbyssDungeonType:
                m_ticketSprite.spriteName = "TopBar_ticketicon_abyssdungeon";
                break;
            case TopGoodsBarType.GuildType:
                m_ticketSprite.spriteName = "TopBar_ticketicon_guildbattle";
                break;
        }

        m_ticketSprite.gameObject.SetActive(type != TopGoodsBarType.DailyMissionType);
    }

    /// <summary>
    /// Akkad always starts hidden here and is shown by SetActiveAkkad. Guild point shows only for
    /// GuildType, and honor shows only for the listed types, so GuildType hides it.
    /// </summary>
    private void SetPointBadge(TopGoodsBarType type)
    {
        if (m_akkadGameObject != null)
        {
            m_akkadGameObject.SetActive(false);
        }

        if (m_guildPointGameObject != null)
        {
            m_guildPointGameObject.SetActive(type == TopGoodsBarType.GuildType);
        }

        bool isEnableHonorBadge = (type == TopGoodsBarType.NormalType 
            || type == TopGoodsBarType.RaidType 
            || type == TopGoodsBarType.LeagueType 
            || type == TopGoodsBarType.FreeForAllType 
            || type == TopGoodsBarType.AbyssDungeonType
            || type == TopGoodsBarType.AkkadType
            || type == TopGoodsBarType.DailyMissionType);

        m_honorGameObject.SetActive(isEnableHonorBadge);
    }

	/// <summary>
	/// Does nothing without an assigned EventBadge; otherwise it shows the badge and passes it the
	/// given event types.
	/// </summary>
	public void InitTicketEventBadge(params ServerLibrary.Packets.ServerEventType[] evetType)
	{
		if (m_eventBadge == null)
		{
			return;
		}

		m_eventBadge.gameObject.SetActive(true);
		m_eventBadge.serverEventType = evetType;
		m_eventBadge.enabled = true;
	}

	void InitNewBadge()
	{
		SetNewMailCount();
		// Tests one ChatType flag per enum name as 1 << i, e.g. three names test 1, 2 and 4, and
		// stops at the first with new chat.
		for (int i = 0; i < Enum.GetNames(typeof(ChatType)).Length; i++)
		{
			if (Assets.Script.Engine.Engine.Instance.ChatManager.HasNewChat((ChatType)(1 << i)))
			{
				SetNewChatBadge(true);
				return;
			}
		}
		SetNewChatBadge(false);
	}

	/// <summary>
	/// 재화들을 액션 끝나면 보이지 않게
	/// </summary>
	/// <param name="state"></param>
	public void SetActive(Boolean state)
	{
		// The guild point and Akkad badges are left untouched here.
		m_ticketButton.gameObject.SetActive(state);
		m_goldButton.gameObject.SetActive(state);
		m_gemButton.gameObject.SetActive(state);
		m_ticketShopButton.gameObject.SetActive(state);
		m_goldShopButton.gameObject.SetActive(state);
		m_gemShopButton.gameObject.SetActive(state);
		m_honorGameObject.gameObject.SetActive(state);
		m_mailButton.gameObject.SetActive(state);
		m_chatButton.gameObject.SetActive(state);
	}

	private void SetActiveShopButton(bool val)
	{
		// Also hides the mail button, so a bar without a shop callback has no mailbox entry.
		m_ticketShopButton.gameObject.SetActive(val);
		m_goldShopButton.gameObject.SetActive(val);
		m_gemShopButton.gameObject.SetActive(val);
		m_mailButton.gameObject.SetActive(val);
	}

	public void SetEnableMailBox(bool bEnable)
	{
		if (m_mailButton != null)
			m_mailButton.isEnabled = bEnable;
	}

    /// <summary>
    /// Guild point and honor are shown exclusively; honor is switched even when no guild point
    /// object is assigned.
    /// </summary>
    public void SetActiveGuildPoint(bool isActive)
    {
        m_honorGameObject.SetActive(!isActive);

		if (m_guildPointGameObject != null)
		{
			m_guildPointGameObject.SetActive(isActive);
		}
    }

    public void SetActiveAkkad(bool isActive)
    {
        m_honorGameObject.SetActive(!isActive);

        if (m_akkadGameObject != null)
        {
            m_akkadGameObject.SetActive(isActive);
        }
    }

	public void SetData(string title)
	{
		m_titleLabel.text = title;
	}

    /// <summary>
    /// 길드전 시 상점 가기 막음.
    /// </summary>
    public void CloseGoShop()
    {
        // Once GoShop is cleared, later shop clicks do nothing even if the buttons are shown
        // again.
        GoShop = null;
        SetActiveShopButton(false);
    }

	/// <summary>
	/// Polls every frame and rewrites each currency label only when its cached value differs.
	/// Non-zero amounts use group separators, e.g. 1234567 shows as 1,234,567; zero is written as
	/// "0" because the "##,###" format prints an empty string for it.
	/// </summary>
	protected virtual void Update()
	{
		if (m_guildManager == null)
		{
            m_guildManager = Engine.Instance.GuildManager;
		}

		if (m_inventoryManager == null)
		{
			m_inventoryManager = Engine.Instance.InventoryManager;
		}

		if (m_ticketManager == null)
		{
			m_ticketManager = Engine.Instance.TicketManager;
		}

		if (m_inventoryManager.CurrentGold.RawValue != m_gold)
		{
			m_gold = m_inventoryManager.CurrentGold.RawValue;
			m_goldLabel.text = m_gold != 0 ? m_gold.ToString("##,###") : "0";
		}

		if (m_inventoryManager.CurrentGem.RawValue != m_gem)
		{
			m_gem = m_inventoryManager.CurrentGem.RawValue;
			m_gemLabel.text = m_gem != 0 ? m_gem.ToString("##,###") : "0";
		}

		if (m_inventoryManager.CurrentHonor != m_currentHonor)
		{
			m_currentHonor = m_inventoryManager.CurrentHonor;
			m_honorLabel.text = m_currentHonor != 0 ? m_currentHonor.ToString("##,###") : "0";
		}

        // When the label is missing the Akkad value is skipped, so its cache stays at -1.
        if (m_inventoryManager.CurrentAkkad != m_currentAkkad && m_akkadLabel != null)
        {
            m_currentAkkad = m_inventoryManager.CurrentAkkad;
            m_akkadLabel.text = m_currentAkkad != 0 ? m_currentAkkad.ToString("##,###") : "0";
        }

		if (m_guildManager.MyGuildPoint != m_currentGuildPoint)
		{
			if (m_guildPointLabel != null || m_guildPointGameObject != null)
			{
				m_currentGuildPoint = m_guildManager.MyGuildPoint;
				m_guildPointLabel.text = m_currentGuildPoint != 0 ? m_guildManager.MyGuildPoint.ToString("##,###") : "0";
			}
		}

		// Max count for the stored type; for PVE it is replaced by the user PVE maximum.
		int typeMaxCount = TicketManager.TicketTypeMaxCount(m_ticketType);

		//PVE들의 Ticket Type
		if (m_ticketType == TicketType.PVE)
		{
			var pveTicketType = UserTicketType.PVE;
            typeMaxCount = TicketManager.UserTicketTypeMaxCount(pveTicketType);

			int userTicketCount = m_ticketManager.GetUserTicketCount(pveTicketType);
			// The label is rewritten on every change, and also on every frame while the count is
			// zero.
			if (m_ticketCount != userTicketCount || m_ticketCount == 0)
			{
				m_ticketCount = userTicketCount;

				if (TicketCountChange != null)
				{
					TicketCountChange(m_ticketCount);
				}

				m_ticketLabel.text = m_ticketCount + "/" + typeMaxCount;
				m_ticketTimeProgressBar.value = (float)m_ticketCount / (float)typeMaxCount;

				// Right-aligned first, then centered with the timer cleared once the count is
				// full, e.g. 5/5.
				SetTicketContainerPosition(m_tickerContainer , m_ticketLabel , chkCenter : false , AllChk : false);
				if (userTicketCount >= typeMaxCount)
				{
					SetTicketContainerPosition(m_tickerContainer, m_ticketLabel, chkCenter: true , AllChk : false);

					//ticket reheal 
					m_ticketTimer.text = string.Empty;
				}
			}

			//티켓 충전시간 기존 13:20 -> 13:18 로 보여서 수치가 변경되는 간격을 줄임
			if (userTicketCount != typeMaxCount)
			{
				m_refreshTime -= Engine.Instance.UnscaledDeltaTime;
				
				if (m_refreshTime <= 0)
				{
					m_refreshTime = 1;
					m_ticketTimer.text = UIUnitConverter.SecondsToTimeIncludeHour(m_ticketManager.GetUserTicketRemainSec(pveTicketType));

					SetTicketContainerPosition(m_tickerContainer, m_ticketLabel, chkCenter: false, AllChk: false);
					if (userTicketCount >= typeMaxCount)
					{
						SetTicketContainerPosition(m_tickerContainer, m_ticketLabel, chkCenter: true, AllChk: false);

						//ticket reheal 
						m_ticketTimer.text = string.Empty;
					}
				}
			}
		}
		else
		{
			//풀 티켓 체크
			int ticketCount = m_ticketManager.GetTicketCount(m_ticketType);
			// Same refresh rule as the PVE branch, applied to the challenge-mode labels.
			if (m_ticketCount != ticketCount || m_ticketCount == 0)
			{
				m_ticketCount = ticketCount;

				if (TicketCountChange != null)
				{
					TicketCountChange(m_ticketCount);
				}         

                m_ticketCountLabel.text = m_ticketCount + "/" + typeMaxCount;
                m_timeProgressBar.value = (float)m_ticketCount / (float)typeMaxCount;

                SetTicketContainerPosition(m_tickerContainerAll, m_ticketCountLabel, chkCenter: false, AllChk: true);
				if (ticketCount >= typeMaxCount)
				{
					//ticket reheal 
					m_ticketTimerLabel.text = string.Empty;
					SetTicketContainerPosition(m_tickerContainerAll, m_ticketCountLabel, chkCenter: true, AllChk: true);
				}
			}


			// Same once-a-second timer refresh, using the remaining seconds for m_ticketType.
			if (ticketCount != typeMaxCount)
			{
				m_refreshTime -= Engine.Instance.UnscaledDeltaTime;
				if (m_refreshTime <= 0)
				{
					m_refreshTime = 1;
					m_ticketTimerLabel.text = UIUnitConverter.SecondsToTimeIncludeHour(m_ticketManager.GetRemainSec(m_ticketType));

					SetTicketContainerPosition(m_tickerContainerAll, m_ticketCountLabel, chkCenter: false, AllChk: true);
					if (m_ticketCount >= typeMaxCount)
					{
	
						m_ticketTimerLabel.text = string.Empty;
						SetTicketContainerPosition(m_tickerContainerAll, m_ticketCountLabel, chkCenter: true, AllChk: true);
					}
				}
			}
		}

        // The mail badge is recomputed only when the mail total changes.
        int serverMailBoxCount = Engine.Instance.MailBoxManager.GetTotalMailCount();
        if (serverMailBoxCount != m_mailBoxNewItemCount)
        {
            m_mailBoxNewItemCount = serverMailBoxCount;
            SetNewMailCount();
        }
	}

	/// <summary>
	/// The badge shows when there is any mail and the mail button is enabled; SetEnableMailBox does
	/// not refresh it on its own.
	/// </summary>
	protected void SetNewMailCount()
	{
		int newMailCount = Engine.Instance.MailBoxManager.GetTotalMailCount();
		if (m_mailNewBadge != null)
		{
			m_mailNewBadge.SetActive(newMailCount != 0 && m_mailButton.isEnabled);
		}
	}

	/// <summary>
	/// Also serves as the ChatManager.OnNewChat handler, so a chat event sets the badge directly.
	/// </summary>
	protected void SetNewChatBadge(bool bNew)
	{
		if (m_chatNewBadge != null)
		{
			m_chatNewBadge.SetActive(bNew);
		}
	}
}
