/*
 * Runs a chat window that slides between a shown and a hidden position, where tabs choose which
 * chat log entries are listed and a dropdown or slash commands choose the channel for typed text.
 * Initialize must run first: it stores the tab list, derives the input list from it, sizes the
 * window and parks it hidden. A submitted line is parsed by GetCommandType and routed through
 * ChatAction as a whisper or a channel message. While the dialog is enabled, each chat added to
 * ChatManager makes InvalidateChat rebuild m_chatInfos for the selected tab and hand it to the
 * wrapped scroll view, whose item callback binds each row. m_bWindowActivate is the shared open
 * flag that gates refreshes and chooses the tween target.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

public class ChatDialog : DialogComponent
{
	public const string MY_CHAT_COLOR = "[E7C43A]";

	#region COMMAND
	/// <summary>
	/// Commands are matched, case-sensitively, only against the first space-separated token of the
	/// submitted text in GetCommandType; "/n" maps to ChatType.All.
	/// </summary>
	const string COMMAND_ALL = "/n";
	const string COMMAND_WHISPER = "/w";
	const string COMMAND_GUILD = "/g";
	const string COMMAND_VILLAGE = "/s";
	const string COMMAND_ADVENTURE = "/a";
	const string COMMAND_COMBAT = "/c";

	#endregion

	[SerializeField]
	UnityEngine.GameObject m_anchor;
	[SerializeField]
	TabContainer m_chatTabContainer = null;
	[SerializeField]
	UIButton m_chatManageBlockButton;
	[SerializeField]
	UIButton m_CloseButton;
	[SerializeField]
	UIButton m_StampButton;
	[SerializeField]
	UIToggle m_toggleStampButton;
	[SerializeField]
	private UITextList m_chatTextList;
	[SerializeField]
	private UIInput m_chatInputField;
	[SerializeField]
	Collider m_modalCollider;
	[SerializeField]
	private SimpleDropDownMenu m_CmdSelectMenu;
	[SerializeField]
	private UISprite m_backGround;
	[SerializeField]
	private UILabel m_stampButtonLabel;
	[SerializeField]
	private UILabel m_stampTitleLabel;
	[SerializeField]
	private UILabel m_stampRecentLabel;
	[SerializeField]
	private UILabel m_inputLabel;



	[SerializeField] UnityEngine.Vector3 m_showPosition = new Vector3();
	/// <summary>
	/// The y value here is only a start value; AdjustSizeFromScreenSize overwrites it from the UI
	/// height during Initialize.
	/// </summary>
	[SerializeField] UnityEngine.Vector3 m_hidePosition = new Vector3(0f, -800f);

	/// <summary>
	/// Index i of this array is the same index as tab button i in m_chatTabContainer, and every tab
	/// lookup in this class relies on that.
	/// </summary>
	private ChatType[] m_tabList;
    /// <summary>
    /// Holds the tab types other than All that carry an Input flag, in tab order; index i matches
    /// dropdown item i.
    /// </summary>
    private ChatType[] m_inputList;
    
    /// <summary>
    /// Channel for the next submitted line; slash commands, the dropdown and ChangeInputTypeMenu
    /// change it.
    /// </summary>
    private ChatType m_InputType;
    
	private bool m_bWindowActivate;
	private Handle m_chatLockHandle;
    /// <summary>
    /// Only ChangeChatTab sets this, from a non-empty whisper name; it is the fallback whisper
    /// target and the whisper filter passed to ChatManager.
    /// </summary>
    private string m_lastWhisperName = null; // 귓속말 마지막 대화 상대
	/// <summary>
	/// InvalidateChat replaces this list on each refresh; OnInitializeItemRenderer reads rows from
	/// it by index.
	/// </summary>
	private List<ChatRenderer> m_chatInfos = new List<ChatRenderer>();
	#region ScrollWrap

	public UIWrapContentEx scrollViewWrap;
	protected UIScrollView m_scrollViewTarget;
	#endregion

	public GameObject m_stampWindow;
	public bool isChatHistory = false;

	public bool WindowActivate
	{
		get { return m_bWindowActivate; }
	}

    public bool canWhisperInCombat = false;
	
	protected override void Awake()
	{
		// Starts closed: the anchor is parked at the hide position, alpha is nearly zero and the
		// modal collider is off.
		IgnoreLockEvent = true;
		m_anchor.transform.localPosition = m_hidePosition;
		GameObjectSetting(false);
		OnEnableModelCollider(false);
		m_stampWindow.SetActive(false);
		if (Util.IsEditor)
		{
			// In the editor the input's length limit is removed, since a characterLimit of 0 means
			// no limit in NGUI.
			m_chatInputField.characterLimit = 0;
		}
		scrollViewWrap.onInitializeItem = OnInitializeItemRenderer;
		m_stampTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.StampMenuTitle);
		m_stampRecentLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RecentStamp);
		m_stampButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Stamp);
	}

	void OnInitializeItemRenderer(UnityEngine.GameObject go, int wrapIndex, int realIndex, object data)
	{
		// Wrapped content can report negative indices, so the absolute value is used; with 3
		// chats, realIndex -4 becomes 4, which is not below 3, so that item is hidden.
		realIndex = Mathf.Abs(realIndex);
		ChatListRenderer renderer = go.GetComponent<ChatListRenderer>();
		if (renderer == null || m_chatInfos.Count <= realIndex)
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
		renderer.setData(m_chatInfos[realIndex], ChangeTabForPrivateMessage);
	}
	#region UI Handler Method

	private void ChangeTabForPrivateMessage(UserID userID, ClassID classID)
	{
		// Clicking a name in a row opens the community menu for that user and class.
		ChatAction action = Engine.Instance.ContentsLogicManager.Get<ChatAction>();
		action.CreateCommunityMenuByUserId(userID, classID);
	}


	protected override void OnEnable()
	{
		// Subscribed only while enabled, so a disabled dialog does not rebuild its list for
		// incoming chats; the stamp toggle is reset on each enable.
		Engine.Instance.ChatManager.OnAddedChat += OnAddedChatDelegate;
		m_toggleStampButton.value = false;
	}

	protected override void OnDisable()
	{
		Engine.Instance.ChatManager.OnAddedChat -= OnAddedChatDelegate;
	}

	void OnDestroy()
	{
	
	}
	#endregion

	private void GameObjectSetting(bool state)
	{
		// A duration of zero applies the alpha at once; the hidden alpha is 0.02, not zero.
		TweenAlpha.Begin(gameObject, 0f, state ? 1f : 0.02f);
	}

	public bool NowChatWindowState
	{
		set { ChatWindowState(value); }
		get { return m_bWindowActivate; }
	}

	void AdjustSizeFromScreenSize()
	{
	
        // For a UI height of 720, the text label becomes 570 tall, the background 920, and the
        // hide position's y becomes 960.
        int height = Engine.Instance.UIHeight;

		m_chatTextList.textLabel.height = height - 150;
		m_backGround.height = height + 200;

        m_hidePosition.y = height + 240f;
		
    }

	public void Initialize(ChatType[] tabList)
	{
		canWhisperInCombat = false;
		// Sizing must come before the final positioning because it rewrites m_hidePosition, and
		// the tab menu must come before the command menu, which reads m_tabList.
		AdjustSizeFromScreenSize();
		InitTabMenu(tabList);
		InitCommandSelectMenu();
		InvalidateChatTabButton();
		m_anchor.transform.localPosition = GetTargetPosition(false);
	}

	#region Chat window

	private void InitTabMenu(ChatType[] tabList)
	{
		m_tabList = tabList;

		string[] labelList = new string[m_tabList.Length];
		for (int i = 0; i < m_tabList.Length; ++i)
		{
			labelList[i] = GetTabName(m_tabList[i]);
		}

		m_chatTabContainer.SetTabbuttonText(labelList);
		m_chatTabContainer.OnTabSelected += OnChatTabSelected;
		m_chatTabContainer.selectedTabbuttonIndex = 0; // All
	}

	/// <summary>
	/// Needed when guild membership changes, because GetTabName labels the Village tab with the
	/// guild text when a guild is joined.
	/// </summary>
	public void UpdateTabName()
	{
		string[] labelList = new string[m_tabList.Length];
		for (int i = 0; i < m_tabList.Length; ++i)
		{
			labelList[i] = GetTabName(m_tabList[i]);
		}

		m_chatTabContainer.SetTabbuttonText(labelList);
	}

	#endregion
    #region Dropdown Menu

	private void InitCommandSelectMenu()
	{
		// Keeps each tab type except All whose flags overlap ChatType.Input; selectableList[0]
		// below needs at least one such tab.
		List<ChatType> selectableList = new List<ChatType>();
		for (int i = 0; i < m_tabList.Length; ++i)
		{
			ChatType type = m_tabList[i];
			if (type == ChatType.All)
				continue;

			if ((type & ChatType.Input) != 0)
			{
				selectableList.Add(type);
			}
		}

		m_inputList = selectableList.ToArray();

		List<string> dropDownList = new List<string>();
		for (int i = 0; i < m_inputList.Length; ++i)
		{
			dropDownList.Add(GetDropDownName(m_inputList[i]));
		}
		m_CmdSelectMenu.SetData(dropDownList.ToArray());
		m_CmdSelectMenu.OnSelect += OnSelectTypeList;

		// The first selectable entry that contains Party, Adventure or Combat sets the starting
		// channel, checked in that order for each entry; for [Village, Whisper, Adventure] the
		// start is Adventure, and with none of them it is the first entry.
		ChatType tab = selectableList[0];
		for (int i = 0; i < selectableList.Count; ++i)
		{
			if ((selectableList[i] & ChatType.Party) == ChatType.Party)
			{
				tab = ChatType.Party;
				break;
			}
			else if ((selectableList[i] & ChatType.Adventure) == ChatType.Adventure)
			{
				tab = ChatType.Adventure;
				break;
			}
			else if ((selectableList[i] & ChatType.Combat) == ChatType.Combat)
			{
                tab = ChatType.Combat;
                break;
			}
		}
        ChangeInputTypeMenu(tab);
	}

    #endregion
	#region Call back
	public void OnButtonClick(GameObject target)
	{
		if (m_chatManageBlockButton.gameObject == target)
		{
            // The block dialog opens only while some scene logic is active; otherwise a notice
            // shows and closes on a 1.5 second timer.
            if (Engine.Instance.SceneLogicType != SceneLogicType.None)
            {
	            Engine.Instance.UIContainer.CreateBlockUserDialog();
            }
            else
            {
	            Engine.Instance.UIContainer.CreateNotice(true, UIStringDatas.GetStringData(UIStringDatas.StringData.ChatMenuFailed),
		            null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
            }

        }
		else if (m_CloseButton.gameObject == target)
		{
			// Toggles the window; the modal collider then follows the new open state.
			ChatWindowState(!WindowActivate);
			OnEnableModelCollider(WindowActivate);
		}
		else if(m_StampButton.gameObject == target)
		{
			if(m_stampWindow.activeSelf)
			{
				m_stampWindow.SetActive(false);
			}
			else
			{
				m_stampWindow.SetActive(true);
			}
		}
	}

	public void OnCloseDialog()
	{
		ChatWindowState(!WindowActivate);
		OnEnableModelCollider(WindowActivate);
	}

	public void OnSubmitChatInput()
	{
		string chat = m_chatInputField.value;
		OnSubmitChat(chat);
	}

	public void OnSubmitChat(string chat)
	{
		if (string.IsNullOrEmpty(chat))
			return;

        // 명령어 조사
		ChatType eInputType;
		string stream;
        string name;

        // A recognized command also changes the lasting input type and the dropdown selection, so
        // "/w Bob hi" switches to Whisper with target "Bob"; without a command in whisper mode,
        // the first word is the target, so "Bob hi" sends "hi" to Bob and "Bob" alone sends an
        // empty message.
        if (GetCommandType(chat, out eInputType, out name, out stream) == true)
        {
            m_InputType = eInputType;
            ChangeInputTypeMenu(m_InputType);
        }
        else if (m_InputType == ChatType.Whisper)
            name = OnExtractNameToStream(stream, out stream);

		// A flag test, so any type that contains the Whisper bit goes the whisper route and every
		// other type goes to OnSubmitNormal.
		if ((m_InputType & ChatType.Whisper) == ChatType.Whisper)
        {
			OnSubmitWhisper(name, stream);
        }
		else
        {
            OnSubmitNormal(stream);
        }
		// Scrolls the text list back to its start after every send.
		m_chatTextList.scrollValue = 0f;
    }

	void OnSubmitWhisper(string whisperTarget, string chat)
	{
		// An empty target falls back to the last whisper partner; with neither, an OK dialog is
		// shown and nothing is sent.
		var toName = string.IsNullOrEmpty(whisperTarget) ? m_lastWhisperName : whisperTarget;
		if (string.IsNullOrEmpty(toName))
		{
			Engine.Instance.UIContainer.CreateDialog(DialogType.Ok, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.ChatInsertWhisperName),
				null);
			return;
		}

		ChatAction action = Engine.Instance.ContentsLogicManager.Get<ChatAction>();
		action.OnWhisperSend(toName, chat);
		// The target name and a space are put back into the input, so the next line without a
		// command in whisper mode goes to the same person through OnExtractNameToStream.
		m_chatInputField.value = toName + " ";
	}

	void OnSubmitNormal(string chat)
	{
        ChatAction action = Engine.Instance.ContentsLogicManager.Get<ChatAction>();
		// Flags are tested in the order Village, Guild, Party, Adventure, Combat and only the
		// first match sends, each posting locally through SubmitPublicChat and then through its
		// channel call; Adventure and Combat both use OnSendBattleChat, and if no flag matches
		// nothing is sent though the input is still cleared.
		if ((m_InputType & ChatType.Village) == ChatType.Village)
        {
			action.SubmitPublicChat(ChatType.Village, chat);
			action.OnVillageSendChat(chat);
        }
		else if ((m_InputType & ChatType.Guild) == ChatType.Guild)
        {
			action.SubmitPublicChat(ChatType.Guild, chat);
			action.OnSendGuildChat(chat);
		}
		else if ((m_InputType & ChatType.Party) == ChatType.Party)
		{
			action.SubmitPublicChat(ChatType.Party, chat);
			action.OnSendPartyChat(chat);
		}
		else if ((m_InputType & ChatType.Adventure) == ChatType.Adventure)
		{
			action.SubmitPublicChat(ChatType.Adventure, chat);
			action.OnSendBattleChat(chat);
        }
		else if ((m_InputType & ChatType.Combat) == ChatType.Combat)
		{
			action.SubmitPublicChat(ChatType.Combat, chat);
			action.OnSendBattleChat(chat);
		}
        // Clear chat input
		m_chatInputField.value = string.Empty;
	}

	private void OnChatTabSelected(int tabIndex)
	{
		ChatType chatType = m_tabList[tabIndex];
		// The whisper tab prefills the last partner's name and hides stamps; every other tab
		// clears the input and shows the stamp button.
		if (chatType == ChatType.Whisper && !string.IsNullOrEmpty(m_lastWhisperName))
			m_chatInputField.value = m_lastWhisperName + " ";

		if (chatType == ChatType.Whisper)
		{
			m_StampButton.gameObject.SetActive(false);
			m_stampWindow.SetActive(false);
		}
		else
		{
			m_chatInputField.value = string.Empty;
			m_StampButton.gameObject.SetActive(true);
		}

		// The input channel follows the tab only if that type is in m_inputList, so the All tab
		// leaves the current channel unchanged.
		ChangeInputTypeMenu(chatType);

		InvalidateChat();
	}

	private string GetTabName(ChatType chatType)
	{
		string label = string.Empty;
		if (chatType == ChatType.All)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetAll);
		}
		else if (chatType == ChatType.Guild)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetGuild);
		}
		else if (chatType == ChatType.Party)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatMenuPartyTab);
		}
		else if (chatType == ChatType.Village)
		{
			// The Village tab takes the guild label whenever a guild is joined; types with no
			// branch get an empty label.
			if (Engine.Instance.GuildManager.HasJoinedGuild())
			{
				label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetGuild);
			}
			else
			{
				label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetVillage);
			}
		}
		else if (chatType == ChatType.Whisper)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetWhisper);
		}
		else if (chatType == ChatType.Adventure)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetAdventure);
		}
		else if (chatType == ChatType.Combat)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetBattle);
		}

        return label;
    }


	private string GetDropDownName(ChatType chatType)
	{
		string label = string.Empty;
		if (chatType == ChatType.Village)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatDropDownMenuVillage);
		}
		else if (chatType == ChatType.Whisper)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatDropDownMenuWhisper);
		}
		else if (chatType == ChatType.Guild)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatDropDownMenuGuild);
		}
		else if (chatType == ChatType.Party)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatDropDownMenuParty);
		}
		else if (chatType == ChatType.Adventure)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatDropDownMenuAdventure);
		}
		else if (chatType == ChatType.Combat)
		{
			label = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatDropDownMenuBattle);
		}
		return label;
	}

	private void InvalidateChatTabButton()
	{
		ChatManager chatManager = Engine.Instance.ChatManager;
		bool bAnyChatTabNew = false;
		// Sets each tab's badge from ChatManager and passes true to SetNewAlarm if any tab has new
		// chats.
		for (int i = 0; i < m_tabList.Length; ++i)
		{
			bool bNew = chatManager.HasNewChat(m_tabList[i]);
			GameObject badgeIcon = m_chatTabContainer.tabbuttons[i].newBadgeIcon;
			if (badgeIcon != null)
			{
				badgeIcon.SetActive(bNew);
			}
			if (bNew)
				bAnyChatTabNew = true;
		}
		Engine.Instance.ChatManager.SetNewAlarm(bAnyChatTabNew);
	}

	private void ChangeChatTab(ChatType chatType, string whisperName = null)
	{
		// oldIndex takes the matched tab index, so the comparison below is true when that tab
		// is already selected. Otherwise selectedTabbuttonIndex is set to the matched index.
		int oldIndex = -1;
		for (int i = 0; i < m_tabList.Length; i++)
		{
			// The toggle is set on only for the tab whose type matches, and off for the tabs the
			// loop visits before it.
			m_chatTabContainer.tabbuttons[i].toggle.Set(m_tabList[i] == chatType);
			if (m_tabList[i] == chatType)
			{
				oldIndex = i;
                // i번째 탭 선택
				if (string.IsNullOrEmpty(whisperName) == false)
				{
					m_lastWhisperName = whisperName;
					m_chatInputField.value = whisperName + " ";
				}
                // 동일한 탭이면 강제 업데이트
				if (m_chatTabContainer.selectedTabbuttonIndex == oldIndex)
				{
					InvalidateChat();
				}
				else
				{
					m_chatTabContainer.selectedTabbuttonIndex = oldIndex;
				}
				break;
			}
		}

        // Sorting runs even when no tab matched the requested type.
        SortChat();
	}

	private void SetEnableTab(ChatType chatType, bool bEnabled)
	{
		// Any Guild tab reached while scanning is deactivated whatever bEnabled is; then the
		// matching tab's button gets bEnabled and the scan stops, so tabs after the match are not
		// visited.
		for (int i = 0; i < m_tabList.Length; ++i)
		{
			if (m_tabList[i] == ChatType.Guild)
			{
				m_chatTabContainer.tabbuttons[i].gameObject.SetActive(false);
			}

			if (m_tabList[i] == chatType)
			{
				m_chatTabContainer.tabbuttons[i].button.isEnabled = bEnabled;
				break;
			}
		}
	}
    // 채팅창 on/off
	public void ChatWindowState(bool state)
	{
		// Repeating the current state does nothing; the flag is set before InvalidateChat runs
		// because InvalidateChat returns early while the window is closed.
		if (m_bWindowActivate == state)
			return;
		
		m_bWindowActivate = state;
		UnityEngine.Vector2 targetPosition = GetTargetPosition(state);
		float targetAlpha = state ? 1f : 0.01f;
		// Position and alpha both tween over 0.1 seconds toward the shown or hidden values; the
		// command dropdown is closed on every change.
		TweenPosition tPosition = TweenPosition.Begin(m_anchor, 0.1f, targetPosition);
		tPosition.method = UITweener.Method.EaseOut;
		TweenAlpha tAlpha = TweenAlpha.Begin(m_anchor, 0.1f, targetAlpha);
		tAlpha.method = UITweener.Method.EaseOut;
		m_CmdSelectMenu.SetEnable(false);
		if (m_bWindowActivate)
		{
			InvalidateChat();
			gameObject.SetActive(true);
		}
		else
		{
			InvalidateChatTabButton();
			// Deactivation waits for the hide tween to finish so the slide stays visible.
			EventDelegate.Set(tPosition.onFinished, OnFinishTween);
		}
	}

	

	private void OnFinishTween()
	{
		// Re-checks the flag because the window may have been reopened while the hide tween was
		// running, in which case it must stay active.
		if (m_bWindowActivate == false)
		{
			gameObject.SetActive(false);
			m_stampWindow.SetActive(false);
		}
	}

	private UnityEngine.Vector2 GetTargetPosition(bool bValidate)
	{
		return (bValidate) ? m_showPosition : m_hidePosition;
	}

    public void OnEnableModelCollider(bool bEnabled)
	{
		m_modalCollider.enabled = bEnabled;
	}

	private void lockMoveInteraction(bool state)
	{
		if (state)
		{
			m_chatLockHandle = Engine.Instance.UserControlHalt.LockHalt();
		}
		else
		{
			Engine.Instance.UserControlHalt.UnlockHalt(m_chatLockHandle);
			m_chatLockHandle = null;
		}
	}

	public void OpenWhisperChat(string userName)
	{
		// Opens the window first, so the refresh triggered through ChangeChatTab is not skipped by
		// the closed check.
		ChatWindowState(true);
		ChangeChatTab(ChatType.Whisper, userName);
		ChangeInputTypeMenu(ChatType.Whisper);
	}
    // 채팅창 표시모드 설정
	public void SetVisibleMode(bool bVisible)
	{
		// Hiding deactivates the object without clearing m_bWindowActivate, so showing again
		// restores the window only if it was open before.
		if (bVisible == false)
		{
			gameObject.SetActive(false);
			m_anchor.transform.localPosition = GetTargetPosition(false);
		}
		else if (m_bWindowActivate && bVisible)
		{
			gameObject.SetActive(true);
			m_anchor.transform.localPosition = GetTargetPosition(true);
			InvalidateChat();
		}
        
    }

	private void InvalidateChat()
	{
		if (m_bWindowActivate == false)
			return;

        // Reads the selected tab's type through the shared index, so selectedTabbuttonIndex must
        // stay within m_tabList.
        ChatType chatType = m_tabList[m_chatTabContainer.selectedTabbuttonIndex];
        
        // If you did not join any guild.
		bool isJoiningGuild = Engine.Instance.GuildManager.HasJoinedGuild();
		SetEnableTab(ChatType.Guild, isJoiningGuild);
		
		// A selected Guild tab without a guild switches to All and returns, because ChangeChatTab
		// handles that refresh.
		if (chatType == ChatType.Guild && isJoiningGuild == false)
		{
			ChangeChatTab(ChatType.All);
			return;
		}

		List<ChatType> chatFilterList = new List<ChatType>();
		chatFilterList.Add(chatType);
		// Whisper views also list server notices and system messages.
		if ((chatType & ChatType.Whisper) != 0)
		{
			chatFilterList.Add(ChatType.ServerNotice);
			chatFilterList.Add(ChatType.System);  
		}

        string whisperTarget = string.IsNullOrEmpty(m_lastWhisperName) ? null : m_lastWhisperName;
		m_chatTextList.Clear();
		m_chatInfos = Engine.Instance.ChatManager.GetMultipleTypesChats(chatFilterList, m_chatTextList.paragraphHistory,
						true, chatType == ChatType.All, whisperTarget);
        
		setData(m_chatInfos);
		m_chatTextList.scrollValue = 0f;

		// isChatHistory works once: when set, one refresh skips the badge update and the flag is
		// cleared.
		if (isChatHistory == false)
			InvalidateChatTabButton();
		else
			isChatHistory = false;
	}

	public void setData(List<ChatRenderer> chatList)
	{
		// RefreshRenderers checks m_chatInfos, not chatList, and zeros the wrap count when it is
		// empty; the scroll view is found once on the wrap content's parent and its drag is reset
		// to the start.
		RefreshRenderers();
		scrollViewWrap.SetDatas(chatList, false);

		if (m_scrollViewTarget == null)
		{
			m_scrollViewTarget = scrollViewWrap.transform.parent.GetComponent<UIScrollView>();
		}

		m_scrollViewTarget.SetDragAmount(0, 0, false);
	}

	void RefreshRenderers()
	{
		bool bVisible = m_chatInfos != null && m_chatInfos.Count > 0;
		if (bVisible == false)
		{
			scrollViewWrap.totalDataCount = 0;
		}
	}
	
    // 채팅 입력 타입 선택
	public void OnSelectTypeList(int nIndex)
	{
		m_chatInputField.value = string.Empty;
		// The dropdown index maps straight into m_inputList, since both were built in the same
		// order by InitCommandSelectMenu.
		m_InputType = m_inputList[nIndex];
		ChangeIntroduceText(m_InputType);
	}

	private void ChangeInputTypeMenu(ChatType chatType)
	{
		for (int i = 0; i < m_inputList.Length; i++)
		{
			// A type missing from m_inputList leaves both m_InputType and the dropdown unchanged,
			// but the hint text is still refreshed.
			if (m_inputList[i] == chatType)
			{
				m_CmdSelectMenu.SelectItem(i, false);
				m_InputType = chatType;
				break;
			}
		}
        ChangeIntroduceText(m_InputType);
    }

	private void ChangeIntroduceText(ChatType chatType)
	{
		// Reads m_InputType rather than the argument; every type other than Whisper shares one
		// hint string.
		if (m_InputType == ChatType.Whisper)
		{
			m_chatInputField.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatWhisperIntroduce);
		}
		else
		{
			m_chatInputField.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildChatWhisperIntroduce);
		}
    }
    #endregion

	private string OnExtractNameToStream(string stream, out string outMsg)
	{
		// "Bob hi there" returns "Bob" with outMsg "hi there"; text with no space returns the
		// whole text as the name and an empty message.
		int idx = stream.IndexOf(' ');
		outMsg = string.Empty;
		if (idx < 0)
		{
			return stream;
		}
		outMsg = stream.Substring(idx + 1);
		return (idx < 0) ? stream : stream.Substring(0, idx);
	}

	private bool GetCommandType(string key, out ChatType eCommand, out string whisperTarget, out string parsedStream)
	{
		eCommand = ChatType.All;
		whisperTarget = string.Empty;
		parsedStream = key;

		if (string.IsNullOrEmpty(key))
			return false;

		// Only an exact first token counts as a command, so "/G hi" or "hi /g" return false and
		// the text stays unchanged in parsedStream.
		string[] splitData = key.Split(' ');

		if (splitData.Length == 0)
			return false;

		// command parse
		if (splitData[0] == COMMAND_ALL)
		{
			eCommand = ChatType.All;
			parsedStream = ParsedStreamWithoutCommand(key, splitData[0].Length + 1);
		}
		else if (splitData[0] == COMMAND_GUILD)
		{
			eCommand = ChatType.Guild;
			parsedStream = ParsedStreamWithoutCommand(key, splitData[0].Length + 1);
		}
		else if (splitData[0] == COMMAND_VILLAGE)
		{
			eCommand = ChatType.Village;
			parsedStream = ParsedStreamWithoutCommand(key, splitData[0].Length + 1);
		}
		else if (splitData[0] == COMMAND_WHISPER)
		{
			eCommand = ChatType.Whisper;
			whisperTarget = splitData.Length > 1 ? splitData[1] : string.Empty;
			// For "/w Bob hi" the skip is 2 + 3 + 1 = 6, which lands on the space after the name,
			// so the message is " hi" with that space kept; "/w" alone gives an empty target and
			// an empty message.
			parsedStream = ParsedStreamWithoutCommand(key, splitData[0].Length + whisperTarget.Length + 1);
		}
		else if (splitData[0] == COMMAND_ADVENTURE)
		{
            eCommand = ChatType.Adventure;
			// "/a hello" skips 3 characters and gives "hello"; "/a" alone makes the length
			// negative, which ParsedStreamWithoutCommand turns into an empty string.
			parsedStream = ParsedStreamWithoutCommand(key, splitData[0].Length + 1);
        }
		else if (splitData[0] == COMMAND_COMBAT)
		{
			eCommand = ChatType.Combat;
			parsedStream = ParsedStreamWithoutCommand(key, splitData[0].Length + 1);
		}
		else
		{
			return false;
		}
		return true;
	}
	
	private string ParsedStreamWithoutCommand(string stream, int startIdx)
	{
		int len = stream.Length - startIdx;
		// Any start index at or past the end gives an empty string instead of an exception from
		// Substring.
		return len <= 0 ? string.Empty : stream.Substring(startIdx, len);
	}
	
	private void OnAddedChatDelegate(ChatLog chatLog)
	{
		// Each added chat rebuilds the whole visible list for the selected tab, whatever its type,
		// and then refreshes the badges.
		InvalidateChat();
		InvalidateChatTabButton();
    }
    private bool CanAddChat(ChatLog chatLog)
    {
        // Rejects while the window is closed or its object is inactive; after that, the All tab,
        // server notices and system messages always pass, whispers pass on any tab but Whisper,
        // and other chats pass only when their type equals the tab's type.
        if (m_bWindowActivate == false || gameObject.activeSelf == false)
            return false;

        ChatType chatType = m_tabList[m_chatTabContainer.selectedTabbuttonIndex];
        if (chatType == ChatType.All || chatLog.type == ChatType.ServerNotice || chatLog.type == ChatType.System)
            return true;

        if (chatType != ChatType.Whisper && chatLog.type == ChatType.Whisper)
            return true;

        if (chatType == chatLog.type)
            return true;

        return false;
    }
	#region Chat url
	public void OnClickChatTextList()
	{
		// Takes the link under the last touch or click point; a click outside any link does
		// nothing.
		string url = m_chatTextList.textLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
		if (string.IsNullOrEmpty(url))
			return;

		string[] datas;

		switch (ChatLog.TryParseUrl(url, out datas))
		{
			case ChatLinkType.User:
				long userId;
				int classId;
				// A user link needs at least two parts, a numeric user id and a class id, or
				// nothing happens.
				if (datas.Length >= 2 && long.TryParse(datas[0], out userId)
					&& int.TryParse(datas[1], out classId))
				{
					ChatAction action = Engine.Instance.ContentsLogicManager.Get<ChatAction>();
					action.CreateCommunityMenuByUserId(new UserID(userId), new ClassID(classId));
				}
				break;
			case ChatLinkType.Item:
				long itemId;
				if (long.TryParse(datas[0], out itemId))
				{
					// search acquired item from my inventory
					var acquiredItem = Engine.Instance.ChatManager.FindAcquiredNotifyItem(itemId);
					if (acquiredItem != null)
					{
						var thisUIPanel = this.GetComponent<UIPanel>();
						// The item dialog opens 50 depth levels above this dialog's panel, or at
						// depth 0 when there is no UIPanel.
						int depth = thisUIPanel != null ? thisUIPanel.depth + 50 : 0;
						Engine.Instance.UIContainer.CreateStorageItemMoveDialog(acquiredItem, string.Empty, null, true, depth);
					}
				}
				break;
			default:
				Util.DevLog("Unknown link: " + url);
				break;
		}
	}
	#endregion

	public ChatType GetOpenedChatTabType()
	{
		// Returns the type of the currently selected tab.
		return m_tabList[m_chatTabContainer.selectedTabbuttonIndex];
	}

	public void SortChat()
	{
		// Orders the wrap content by regDate; the comparer passed to Sort ranks larger regDate
		// values ahead of smaller ones.
		scrollViewWrap.SortStable((ChatRenderer x) => x.regDate);
		scrollViewWrap.Sort((ChatRenderer x, ChatRenderer y) => 
        {
			if (x.regDate > y.regDate)
				return -1;
			if (x.regDate < y.regDate)
				return 1;
			else
				return 0;
		}, true);
	}
}
