/*
 * Runs the admin tab of the guild dialog: one scrolling list that shows either guild members or
 * pending join requests, plus controls for the guild name, notice, recommendation text, joining
 * method, flag and disbanding. Initialize reloads the privileges and calls Invalidate, which
 * copies guild data from Engine.Instance.GuildManager, rebuilds and sorts the list, and enables
 * each control from the privilege flags. Each action first checks with CheckIsMyGuild, sends a
 * request through GuildManager, and refreshes the view in the reply callback. The owner must
 * assign OnInvalidateGuildTabbuttons and OnClose, because both are invoked without a null check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using Assets.Script;
using Assets.Script.Engine;

public class GuildInfoAdminDialog : MonoBehaviour
{
	/// <summary>
	/// Sort keys for the list; the first two values also index m_SortOrders, and _MAX_ only marks
	/// the count.
	/// </summary>
	public enum E_SORT_TYPE
	{
		IncreateDate,
		JoinDate,
		_MAX_
	};
	[SerializeField]UIButton 			m_ShowMembersButton;
	[SerializeField]UIButton 			m_ShowWaitingsButton;
	[SerializeField]GameObject			m_ShowWaitingsButtonNewIcon;
	[SerializeField]UIContainerProxy	m_SortByAccessDayButton;
	[SerializeField]UIContainerProxy	m_SortByJoinDayButton;
	
	[SerializeField]UIWrapContentEx		m_MemberList;
	[SerializeField]UILabelHelper	m_MemberCountLabel;
	[SerializeField]UILabel			m_TitleGradeLabel;
	[SerializeField]UILabel			m_TitleLevelLabel;
	[SerializeField]UILabel			m_TitleNameLabel;
	[SerializeField]UILabel			m_NoRequestLabel;
	
	[SerializeField]UILabel			m_GuildNameNabel;
	[SerializeField]UITextList		m_NotificationLabel;
	[SerializeField]UITextList		m_RecommendLabel;
	[SerializeField]UIContainerProxy[]		m_JoiningMethodToggles;
	[SerializeField]UIButton			m_ChangeNameButton;
	[SerializeField]UIButton			m_ChangeNotificationButton;
	[SerializeField]UIButton			m_ChangeRecommendButton;
	[SerializeField]UIButton			m_DeleteGuildButton;
	[SerializeField]UIButton			m_FlagGuildButton;

	/// <summary>
	/// Cached guild data. Invalidate overwrites it from GuildManager.myGuildInfo, and
	/// CheckIsMyGuild compares its GuildID against the current guild.
	/// </summary>
	GuildInfo		m_Info;
	/// <summary>
	/// Snapshot of the member list taken by each InvalidateList; TryFindMember searches this copy,
	/// not the live manager list.
	/// </summary>
	List<GuildMemberInfo>	m_MemberInfoList;
	/// <summary>
	/// Permission flags for the local player; Invalidate and the item renderer use them to enable
	/// buttons.
	/// </summary>
	GuildGradeTable.GuildGradeInfo	m_Privilege;
	/// <summary>
	/// True while the list shows members, false while it shows join requests.
	/// </summary>
	bool			m_bShowOnlyMembers;
	/// <summary>
	/// Active sort key. It is never reset, so it starts at IncreateDate, the enum's zero value.
	/// </summary>
	E_SORT_TYPE		m_eSortType;
	/// <summary>
	/// One direction flag per sort key, indexed by (int)E_SORT_TYPE; false on creation, and each
	/// click on that key's button flips it.
	/// </summary>
	bool[]			m_SortOrders;
	
	public System.Action OnInvalidateGuildTabbuttons { get; set; }
	public System.Action OnClose { get; set; }
	
	public void SetGuildInfo( GuildInfo guildInfo )
	{
		m_Info	=  guildInfo;
	}
	
	public void SetPrivilege( GuildGradeTable.GuildGradeInfo myPrivilegeInfo )
	{
		m_Privilege = myPrivilegeInfo;
	}
	
	/// <summary>
	/// Hooks the list's item callback once per component lifetime and allocates the two direction
	/// flags before any list is built.
	/// </summary>
	void Awake()
	{
		InitHandler();
		
		m_SortOrders	= new bool[2];
	}
	
	void InitHandler()
	{
		m_MemberList.onInitializeItem += OnInitializeMemberItemRenderer;
	}
	
	/// <summary>
	/// Returns to the member view and dims both sort labels with the disabled colour. The privilege
	/// must be set before Invalidate, which reads it to enable the buttons.
	/// </summary>
	public void Initialize()
	{
		m_bShowOnlyMembers				= true;
		m_SortByAccessDayButton.labels[ 0 ].color 		= m_SortByAccessDayButton.button.disabledColor;
		m_SortByJoinDayButton.labels[ 0 ].color 		= m_SortByJoinDayButton.button.disabledColor;
		
		SetPrivilege( Engine.Instance.GuildManager.GetMyPrivilege() );

		Invalidate();
	}

	/// <summary>
	/// Reloads m_Info, then rebuilds the list before filling the labels, since the member count
	/// label reads m_MemberInfoList.Count, which InvalidateList sets.
	/// </summary>
	void Invalidate()
	{
		m_Info		= Engine.Instance.GuildManager.myGuildInfo;
		// invalidata list
		InvalidateList();
		
		// The member limit for the count label comes from the guild level table entry for the
		// current level.
		GuildLevelTable.GuildLevelInfo levInfo	= GuildLevelTable.GetGuildLevelInfo( m_Info.GuildLevel );
		m_MemberCountLabel.SetFormat( m_MemberInfoList.Count.ToString(), levInfo.Max_Member.ToString() );
		m_TitleGradeLabel.text						= m_Info.GuildLevel.ToGuildGradeString();
		m_TitleLevelLabel.text							= Util.MakeReadableLevel( m_Info.GuildLevel.RawValue );
		m_TitleNameLabel.text		=	m_GuildNameNabel.text 		=	m_Info.GuildName;
		
		SetNotice( m_Info.GuildNotify );
		SetRecomment( m_Info.GuildRecommend );
		
		// Only the toggle that matches the current method is set to true; any other method value
		// leaves both toggles as they are.
		if( m_Info.GuildProveMethod == GuildProveMethod.Manual )						m_JoiningMethodToggles[ 0 ].toggle.value	=	true;
		else if( m_Info.GuildProveMethod == GuildProveMethod.Auto )						m_JoiningMethodToggles[ 1 ].toggle.value	=	true;
		
		m_ChangeNameButton.isEnabled		=	m_Privilege.ChangeName;
		m_ChangeNotificationButton.isEnabled		=	m_Privilege.ChangeNotify;
		// Both the notice and recommendation buttons follow the ChangeNotify flag.
		m_ChangeRecommendButton.isEnabled		=	m_Privilege.ChangeNotify;
		
		m_JoiningMethodToggles[ 0 ].button.isEnabled		= m_Privilege.ProveMethod;
		m_JoiningMethodToggles[ 1 ].button.isEnabled		= m_Privilege.ProveMethod;
		
		m_DeleteGuildButton.isEnabled		= m_Privilege.DeleteGuild;
		m_FlagGuildButton.isEnabled		=	m_Privilege.ChangeFlag;
	}

	/// <summary>
	/// Returns strings shorter than count unchanged. Otherwise it keeps count-1 characters and adds
	/// an ellipsis, so the result is count characters long. With count 30, a 25-character string
	/// stays as it is, and a 40-character string becomes 29 characters plus "…".
	/// </summary>
	string	SplitString( string str, int count )
	{
		return str.Length < count ? str : str.Substring( 0, count-1 ) + "…";
	}
	
	/// <summary>
	/// The notice label shows at most 30 characters by way of SplitString; the recommendation text
	/// in SetRecomment is not shortened.
	/// </summary>
	void SetNotice( string strNotice )
	{
		string splitString			= SplitString( strNotice, 30 );
		
		m_NotificationLabel.Clear();
		m_NotificationLabel.Add( splitString );
	}
	
	void SetRecomment( string strReccoment )
	{
		m_RecommendLabel.Clear();
		m_RecommendLabel.Add( strReccoment );
	}
	
	/// <summary>
	/// Takes a fresh copy of the manager's members for TryFindMember, refreshes the arrow labels,
	/// and sorts by the active key. It then shows the new icon while join requests exist and asks
	/// the owner to refresh the tab buttons. lockMemberListPosition is passed through to SetDatas
	/// for member lists.
	/// </summary>
	void InvalidateList(bool lockMemberListPosition = false)
	{
		m_MemberInfoList	= new List<GuildMemberInfo>( Engine.Instance.GuildManager.myGuildMemberInfos );
		UpdateGuildAdminLabel();
		if( m_eSortType == E_SORT_TYPE.IncreateDate )			SortAdminListByIncreateDate(lockMemberListPosition);
		else																						SortAdminListByJoinDate(lockMemberListPosition);
		
		// Waiting Alert  new icon
		m_ShowWaitingsButtonNewIcon.SetActive( Engine.Instance.GuildManager.myGuildAcceptInfos.Count > 0 );
		
		// Tab Buttons
		OnInvalidateGuildTabbuttons.Invoke();
	}
	
	/// <summary>
	/// Each sort button shows its caption plus an up arrow when its direction flag is true and a
	/// down arrow when it is false.
	/// </summary>
	void UpdateGuildAdminLabel()
	{
		// SortConfig First BTN
		m_SortByAccessDayButton.SetText( UIStringDatas.GetStringData( UIStringDatas.StringData.GuildDialogMemberSortDate ) +
                                         ( m_SortOrders[ (int)E_SORT_TYPE.IncreateDate ] ? " " + UIStringDatas.GetStringData( UIStringDatas.StringData.ArrowUp ) : " " + UIStringDatas.GetStringData( UIStringDatas.StringData.ArrowDown )) );
		// SortConfig Second BTN
		m_SortByJoinDayButton.SetText( UIStringDatas.GetStringData( UIStringDatas.StringData.GuildDialogMemberSortJoinDate ) +
                                       ( m_SortOrders[ (int)E_SORT_TYPE.JoinDate ] ? " " + UIStringDatas.GetStringData( UIStringDatas.StringData.ArrowUp ) : " " + UIStringDatas.GetStringData( UIStringDatas.StringData.ArrowDown )) );
	}
	
	/// <summary>
	/// Called by the wrap list for each visible row. data is either a GuildMemberInfo or a
	/// GuildAcceptInfo, depending on which list was passed to SetDatas, and each kind wires its own
	/// click handlers.
	/// </summary>
	void OnInitializeMemberItemRenderer( GameObject go, int wrapIndex, int realIndex, object data )
	{
		GuildMemberItemRenderer 		itemRenderer		= go.GetComponent<GuildMemberItemRenderer>();
		// Looks up the local player's membership so each row can be compared against it.
		GuildMemberInfo	myInfo;
		Engine.Instance.GuildManager.FindMyGuildMemberInfo( out myInfo );
		
		if( data is GuildMemberInfo )
		{
			GuildMemberInfo member	= (GuildMemberInfo)data;
			
			itemRenderer.SetData( member, false );
			
			itemRenderer.ClickCamp			= OnClickCamp;
			itemRenderer.ClickChangeGrade	= OnClickChangeMemberPosition;
			itemRenderer.ClickKick			= OnClickKick;
			
			bool isMe					= member.UserID == myInfo.UserID;
			// A member counts as under the player when its grade has a larger integer value. For
			// example, player grade 1 and member grade 2 give true.
			bool isUnder				= (int)member.GuildMemberGrade > (int)myInfo.GuildMemberGrade;
			
			// The local player's own row has all three buttons disabled; the grade and kick
			// buttons also need a lower-grade target and the matching privilege.
			itemRenderer.button0.button.isEnabled		=	!isMe;
			itemRenderer.button1.button.isEnabled	=	!isMe && isUnder && m_Privilege.ChangeGrade;
			itemRenderer.button2.button.isEnabled		=	!isMe && isUnder && m_Privilege.ForceLeave;
		}
		else if( data is GuildAcceptInfo )
		{
			itemRenderer.SetData( (GuildAcceptInfo)data );
			
			itemRenderer.ClickCamp					=	OnClickCamp;
			itemRenderer.ClickJoiningAccept	=	OnClickJoiningAccept;
			itemRenderer.ClickJoiningReject	=	OnClickJoiningReject;
			
			// Request rows take accept and reject buttons from the AcceptRequest and AcceptCancel
			// privileges, whatever grade the applicant has.
			itemRenderer.button1.button.isEnabled		=	m_Privilege.AcceptRequest;
			itemRenderer.button2.button.isEnabled		=	m_Privilege.AcceptCancel;
		}
	}
	
	/// <summary>
	/// Uses the direction flag at index 0. When it is true, online members come before offline
	/// ones, and within the same status a larger ConnectTime comes first: a 100, b 40 gives (60)*-1
	/// = -60, so a sorts ahead. When it is false, both orders are reversed.
	/// </summary>
	private int CompareToByConnect(GuildMemberInfo a, GuildMemberInfo b)
	{
		if(a.IsOnline && !b.IsOnline)
		{
			return (m_SortOrders[0]==true) ? -1 : 1;
		}
		else if(!a.IsOnline && b.IsOnline)
		{
			return (m_SortOrders[0]==true) ? 1 : -1;
		}
		else
		{
			return (int)(a.ConnectTime - b.ConnectTime) * (m_SortOrders[0]==true? -1 : 1);
		}
	}
	
	/// <summary>
	/// Join requests have no online state, so only ConnectTime decides, with the same direction
	/// rule as for members.
	/// </summary>
	private int CompareToByConnect(GuildAcceptInfo a, GuildAcceptInfo b)
	{
		return (int)(a.ConnectTime - b.ConnectTime) * (m_SortOrders[0]==true? -1 : 1);
	}
	
	/// <summary>
	/// Opens the grade dialog for a member found in the current snapshot;
	/// RequestChangeMemberPosition receives the grade the user picks.
	/// </summary>
	void OnClickChangeMemberPosition( UserID userId )
	{
		if( !CheckIsMyGuild() )
			return;
		
		GuildMemberInfo	member;

		if( TryFindMember( userId, out member ) )
		{
			Engine.Instance.UIContainer.CreateGuildChangeMemberGradeDialog( member, RequestChangeMemberPosition );
		}
	}
	
	/// <summary>
	/// Promotion to Master asks for confirmation first and then sends a leader-change request. Any
	/// other grade is sent at once as a grade change.
	/// </summary>
	void RequestChangeMemberPosition( UserID userId, GuildMemberGrade guildMemberGrade )
	{
		if( !CheckIsMyGuild() )
			return;
		
		if( guildMemberGrade == GuildMemberGrade.Master )
		{
			GuildMemberInfo	member;
			if( TryFindMember( userId, out member ) )
			{
				string notice = UIStringDatas.GetString( UIStringDatas.StringData.SystemDialogNotice );
				string confirm = UIStringDatas.GetString( UIStringDatas.StringData.Confirm );
				// The message passes the member's name, their current grade, the Master grade and
				// the Member grade to the format string.
				string message = UIStringDatas.GetString( UIStringDatas.StringData.GuildAskChangeMemberPositionAlert, 
				                                       member.UserName, member.GuildMemberGrade.GetString(), GuildMemberGrade.Master.GetString(), GuildMemberGrade.Member.GetString() );
                
				Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, notice, confirm, message, ()=>
				     {
						Engine.Instance.GuildManager.SendGuildLeaderChangeRequestPacket( userId, OnChangeMemberPositionToMaster );
					} );
			}
		}
		else
		{
			Engine.Instance.GuildManager.SendGuildGradeChangeRequestPacket( userId, guildMemberGrade, OnChangeMemberPosition );
		}
	}
	
	/// <summary>
	/// After a successful leader change, shows the new master's name if the member is still in the
	/// snapshot. It calls OnClose whether or not the lookup succeeds.
	/// </summary>
	void OnChangeMemberPositionToMaster( bool succeeded, GuildLeaderChangeRequestPacket sent, GuildLeaderChangeConfirmPacket received )
	{
		if( !succeeded )		return;

		GuildMemberInfo	member;
		if( TryFindMember( sent.UserID, out member ) )
		{
			Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetString( UIStringDatas.StringData.GuildDialogTitle ), UIStringDatas.GetString( UIStringDatas.StringData.Confirm ), 
			                                         UIStringDatas.GetString( UIStringDatas.StringData.GuildChangedMasterAlert, member.UserName ) );
		}
		
		OnClose.Invoke();
	}
	
	/// <summary>
	/// Rebuilds the list whatever the result, passing true so the member list gets the
	/// position-lock flag.
	/// </summary>
	void OnChangeMemberPosition( bool succeeded, GuildGradeChangeRequestPacket sent, GuildGradeChangeConfirmPacket received )
	{
		InvalidateList(true);
	}
	
	/// <summary>
	/// The guild check runs again inside the confirmation callback, because the guild may have
	/// changed while the dialog was open.
	/// </summary>
	void OnClickKick( UserID userId )
	{
		if( !CheckIsMyGuild() )
			return;
		
		GuildMemberInfo	member;

		if( TryFindMember( userId, out member ) )
		{
			Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildListDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ),
			                                         UIStringDatas.GetStringData( UIStringDatas.StringData.GuildAskKickMemberAlert, member.GuildMemberGrade.GetString(), member.UserName), () =>
			                                         {
				if( !CheckIsMyGuild() )
					return;
				Engine.Instance.GuildManager.SendGuildForceLeaveRequestPacket( userId, OnMemberKicked );
			} );
		}
	}
	
	/// <summary>
	/// On success, shows a notice and rebuilds the list from the manager's updated data.
	/// </summary>
	void OnMemberKicked( bool succeeded, GuildForceLeaveRequestPacket sent, GuildForceLeaveConfirmPacket received )
	{
		if( !succeeded )		return;

		Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildListDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ), 
		                                         UIStringDatas.GetStringData( UIStringDatas.StringData.GuildKickedMemberAlert ) );

		InvalidateList();
	}
	
	/// <summary>
	/// The list is rebuilt whatever the server answers, so the row shows the manager's current
	/// state.
	/// </summary>
	void OnClickJoiningAccept( UserID userId )
	{
		if( !CheckIsMyGuild() )
			return;

		Engine.Instance.GuildManager.SendGuildAcceptRequestPacket( userId, (bool succeeded, GuildAcceptRequestPacket sent, GuildAcceptConfirmPacket received) =>
		{
			InvalidateList();
		});
	}
	
	void OnClickJoiningReject( UserID userId )
	{
		if( !CheckIsMyGuild() )
			return;

		Engine.Instance.GuildManager.SendGuildAcceptCancelRequestPacket( userId, (bool succeeded, GuildAcceptCancelRequestPacket sent, GuildAcceptCancelConfirmPacket received) =>
		{
			InvalidateList();
		});
	}
	
	/// <summary>
	/// Sets the empty-list text, then fills the list with a sorted copy of either members or join
	/// requests. The "no request" label is shown only for an empty request list. Request lists
	/// always pass false for the position lock.
	/// </summary>
	void SortAdminListByIncreateDate(bool lockMemberListPosition)
	{
		m_NoRequestLabel.text	=	UIStringDatas.GetStringData( UIStringDatas.StringData.GuildAdminNoRequest );
		
		if( m_bShowOnlyMembers )
		{
			List<GuildMemberInfo> memberList	= new List<GuildMemberInfo>( Engine.Instance.GuildManager.myGuildMemberInfos );
			memberList.Sort( CompareToByConnect );
			
			m_MemberList.SetDatas( memberList, lockMemberListPosition );
			
			m_NoRequestLabel.gameObject.SetActive( false );
		}
		else
		{
			List<GuildAcceptInfo> memberList	= new List<GuildAcceptInfo>( Engine.Instance.GuildManager.myGuildAcceptInfos );
			memberList.Sort( CompareToByConnect );
			
			m_MemberList.SetDatas( memberList, false );
			
			m_NoRequestLabel.gameObject.SetActive( memberList.Count == 0 );
		}
	}
	
	/// <summary>
	/// Only member mode fills the list here. ShowWaitingsInAdminTab switches the key to
	/// IncreateDate and disables the join-date button before listing requests.
	/// </summary>
	void SortAdminListByJoinDate(bool lockMemberListPosition)
	{
		m_NoRequestLabel.text	=	UIStringDatas.GetStringData( UIStringDatas.StringData.GuildAdminNoRequest );

		if( m_bShowOnlyMembers )
		{
			List<GuildMemberInfo> memberList	= new List<GuildMemberInfo>( Engine.Instance.GuildManager.myGuildMemberInfos );
			memberList.Sort( (GuildMemberInfo a, GuildMemberInfo b) =>
			                {
				// With the flag true, a larger RegTime sorts first (b-a is positive when b is
				// newer, so b leads). With it false, the order is ascending.
				return (int)(b.RegTime - a.RegTime) * (m_SortOrders[1]==true? 1 : -1);
			});
			
			m_MemberList.SetDatas( memberList, lockMemberListPosition );

			m_NoRequestLabel.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Sends the visit request through whichever scene script exists, checking the village first;
	/// with neither present, nothing is sent.
	/// </summary>
	void OnClickCamp( UserID userId, ClassID classId )
	{
		VillageLogicScript		villageScript	= FindObjectOfType<VillageLogicScript>();
		// 마을이거나...
		if( villageScript != null )			villageScript.SendOtherPlayerCampFire( userId, OnReceivedOtherPlayerCampFire );
		else
		{
			CampFireLogicScript 	campFireScript		= FindObjectOfType<CampFireLogicScript>();
			//... 캠프...
			if( campFireScript != null )		campFireScript.SendOtherPlayerCampFire( userId, OnReceivedOtherPlayerCampFire );
		}
	}
	
	/// <summary>
	/// On success, reserves a guild info dialog to open for this guild; the object array holds the
	/// GuildID and 0.
	/// </summary>
	void OnReceivedOtherPlayerCampFire( bool isSuccess )
	{
		if( isSuccess )
		{
            Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo(DialogOpener.DialogOpenerType.GuildInfoDialog,
			                                                                               new object[ 2 ] { m_Info.GuildID, 0 });
		}
	}
	
	/// <summary>
	/// Shared click entry for all buttons: it matches the clicked GameObject against each field.
	/// The sort buttons are matched through their inner button's object.
	/// </summary>
	public void OnButtonClick( GameObject target )
	{
		if( target == m_ShowMembersButton.gameObject )
		{
			ShowMembersInAdminTab();
		}
		else if( target == m_ShowWaitingsButton.gameObject )
		{
			ShowWaitingsInAdminTab();
		}
		else if( target == m_SortByAccessDayButton.button.gameObject )
		{
			ChangeSortOrder( E_SORT_TYPE.IncreateDate );
		}
		else if( target == m_SortByJoinDayButton.button.gameObject )
		{
			ChangeSortOrder( E_SORT_TYPE.JoinDate );
		}
		else if( target == m_ChangeNameButton.gameObject )
		{
			OpenChangeGuildNameDialog();
		}
		else if( target == m_ChangeNotificationButton.gameObject )
		{
			OpenChangeGuildNotificationDialog();
		}
		else if( target == m_ChangeRecommendButton.gameObject )
		{
			OpenChangeGuildRecommendDialog();
		}
		else if( target == m_DeleteGuildButton.gameObject )
		{
			TryToBreakupGuild();
		}
		else if( target == m_FlagGuildButton.gameObject )
		{
			OnFlagGuildDialog();
		}
	}
	
	void	ShowMembersInAdminTab()
	{
		m_bShowOnlyMembers		=	true;
		
		InvalidateList();

		m_SortByJoinDayButton.button.isEnabled	=	true;
	}
	
	/// <summary>
	/// The request view always sorts by IncreateDate, so the join-date button is disabled.
	/// </summary>
	void	ShowWaitingsInAdminTab()
	{
		m_bShowOnlyMembers		=	false;
		m_eSortType					=	E_SORT_TYPE.IncreateDate;

		InvalidateList();
		
		m_SortByJoinDayButton.button.isEnabled	=	false;
	}
	
	/// <summary>
	/// Each click flips that key's direction, even when it switches keys. For example, with
	/// JoinDate false, clicking join-date makes it true and shows the up arrow. The active key's
	/// label takes the pressed colour and the other is dimmed.
	/// </summary>
	void ChangeSortOrder( E_SORT_TYPE eType )
	{
		m_eSortType 		=	eType;
		m_SortOrders[ (int)m_eSortType ]	=	!m_SortOrders[ (int)m_eSortType ];
		
		if( m_eSortType == E_SORT_TYPE.IncreateDate )
		{
			m_SortByJoinDayButton.labels[ 0 ].color 	= m_SortByJoinDayButton.button.disabledColor;
			m_SortByAccessDayButton.labels[ 0 ].color 	= m_SortByAccessDayButton.button.pressed;
		}
		else if( m_eSortType == E_SORT_TYPE.JoinDate )
		{
			m_SortByJoinDayButton.labels[ 0 ].color 			= m_SortByJoinDayButton.button.pressed;
			m_SortByAccessDayButton.labels[ 0 ].color 	= m_SortByAccessDayButton.button.disabledColor;
		}
		
		InvalidateList();
	}
	
	void	OpenChangeGuildNameDialog()
	{
		if( !CheckIsMyGuild() )
			return;

		// Creates the name input dialog with the gem price from the UsingGuildNameChange formula.
		// OnSubmit is assigned with "=", replacing any earlier handler.
		NormalInputDialog inputDlg	=	Engine.Instance.UIContainer.CreateNormalInputDialog( UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameDialogTitle ), 
		                                                                                     UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameDialogMessage ), 
		                                                                                     UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameDialogSubMessage ), 
		                                                                                     UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameDialogInputDefaultText ), 9, 
		                                                                                     UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameDialogChangeButton ),
		                                                                                     PurchaseType.Gem,
		                                                                                     Util.GetCurrencyFormat( GuildFormulaTable.GetGuildFormulaInfo( GuildFormulaName.UsingGuildNameChange ).Value ) );
		inputDlg.OnSubmit	=	OnSubmitChangeGuildNameDialog;
	}
	
	/// <summary>
	/// Ignores empty input. It compares the name-change cost to the player's gems; for example, a
	/// cost of 100 with 80 gems opens the shop prompt and stops. Otherwise it asks for
	/// confirmation, showing the price and the new name, before sending the request.
	/// </summary>
	void OnSubmitChangeGuildNameDialog( DialogComponent inputDialog, string inputTxt )
	{
		if( string.IsNullOrEmpty( inputTxt ) || !CheckIsMyGuild() )			return;
		
		int changeEmblemValue	= GuildFormulaTable.GetGuildFormulaInfo( GuildFormulaName.UsingGuildNameChange ).Value;
		if( changeEmblemValue > Engine.Instance.InventoryManager.CurrentGem.RawValue )
		{
			Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.Notice ), UIStringDatas.GetStringData( UIStringDatas.StringData.PartyResultGoShop ),
			                                          UIStringDatas.GetStringData( UIStringDatas.StringData.NotEnoughGem ), () =>
			                                          { Engine.Instance.UIContainer.CreateShopDialog( 1 ); } );
			return;
		}
		
		// confirm
		string alertMessage	=	UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameAlertMessage, Util.GetCurrencyFormat( GuildFormulaTable.GetGuildFormulaInfo( GuildFormulaName.UsingGuildNameChange ).Value ), inputTxt );
		Engine.Instance.UIContainer.CreateNoticeDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNameDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ), alertMessage, () =>
		{
			Engine.Instance.GuildManager.SendGuildNameChangeRequestPacket( inputTxt, OnGuildNameChanged );
		});
	}
	
	/// <summary>
	/// Invalidate runs even on failure, so the shown name always matches the manager's data.
	/// </summary>
	void OnGuildNameChanged( bool succeeded, GuildNameChangeRequestPacket sent, GuildNameChangeConfirmPacket received )
	{
		if( succeeded )
		{
			Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildListDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ),
			                                         UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangedGuildNameAlert ) );
		}
		
		Invalidate();
	}
	
	/// <summary>
	/// Starts the input with the current notice and passes 270 to the dialog factory; the submit
	/// handler is added with "+=".
	/// </summary>
	void	OpenChangeGuildNotificationDialog()
	{
		NormalInputDialog inputDlg	=	Engine.Instance.UIContainer.CreateGuildChangeNotificationOrRecommendDialog( UIStringDatas.GetStringData( UIStringDatas.StringData.GuildChangeGuildNotificationAlertTitle ), Engine.Instance.GuildManager.myGuildInfo.GuildNotify, 270 );
		inputDlg.OnSubmit	+=	OnSubmitGuildNofication;
	}
	
	/// <summary>
	/// Sends the new notice and refreshes the whole view in the callback, whatever the result.
	/// </summary>
	void OnSubmitGuildNofication(DialogComponent dialog, string input)
	{
		if( !CheckIsMyGuild() ) 	return;
		Engine.Instance.GuildManager.SendGuildNotifyChangeRequestPacket( input, ( bool succeeded, GuildNotifyChangeRequestPacket sent, GuildNotifyChangeConfirmPacket received ) =>
		{
			Invalidate();
		});
	}
	
	/// <summary>
	/// Same flow as the notice dialog, but it uses the recommendation text and passes 30.
	/// </summary>
	void	OpenChangeGuildRecommendDialog()
	{
		NormalInputDialog inputDlg	=	Engine.Instance.UIContainer.CreateGuildChangeNotificationOrRecommendDialog( "ギルド紹介", Engine.Instance.GuildManager.myGuildInfo.GuildRecommend, 30 );
		inputDlg.OnSubmit	+=	OnSubmitGuildRecommendation;
	}
	
	void OnSubmitGuildRecommendation(DialogComponent dialog, string input)
	{
		if( !CheckIsMyGuild() )		return;
		Engine.Instance.GuildManager.SendGuildRecommendChangeRequestPacket( input, ( bool succeeded, GuildRecommendChangeRequestPacket sent, GuildRecommendChangeConfirmPacket received ) =>
		{
            Invalidate();
		});
	}
	
	/// <summary>
	/// The guild check runs only after the user confirms, right before the leave request is sent.
	/// </summary>
	void TryToBreakupGuild()
	{
		Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ), UIStringDatas.GetStringData( UIStringDatas.StringData.GuildAskBreakupGuildAlert ), () =>
		{
			if( !CheckIsMyGuild() )		return;

			Engine.Instance.GuildManager.SendGuildLeaveRequestPacket( OnBreakupGuild );
		});
	}
	
	/// <summary>
	/// After a successful disband, closes this dialog and shows a notice whose two callbacks both
	/// close the guild map dialog. It then makes creature marks and speech bubbles visible again
	/// with a 0.2 duration, clears the player's guild name, sets every emblem part to -1, and calls
	/// UpdateVillageChannel with null.
	/// </summary>
	void OnBreakupGuild( bool succeeded, GuildLeaveRequestPacket sent, GuildLeaveConfirmPacket received )
	{
		if( !succeeded )		return;
		
		OnClose.Invoke();

		Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ),
			UIStringDatas.GetStringData( UIStringDatas.StringData.GuildBrokenUpGuildAlert ), Engine.Instance.UIContainer.CloseGuildMapDialog, Engine.Instance.UIContainer.CloseGuildMapDialog );
		
		Engine.Instance.UIContainer.m_cretureMarkContainer.SetContainerVisibleMode( true, 0.2f );
		Engine.Instance.UIContainer.m_speechBubbleContainers.SetContainerVisibleMode( true, 0.2f );
		Engine.Instance.Player.SetMyGuildName( string.Empty, string.Empty );

        GuildEmblemMiniInfo emblemInfo;
        emblemInfo.MainIndex = -1; emblemInfo.MainColor = -1; emblemInfo.BaseInnerColor = -1; emblemInfo.BaseOutterColor = -1;
        Engine.Instance.Player.SetMyGuildMark(emblemInfo);

		Engine.Instance.ServerConnector.UpdateVillageChannel(null);
	}
	
	void OnFlagGuildDialog()
	{
		Engine.Instance.UIContainer.CreateGuildFlagDialog();
	}
	
	/// <summary>
	/// Reacts only to toggles turned on, and sends a request only when the chosen method differs
	/// from m_Info, so selecting the current method sends nothing.
	/// </summary>
	public void OnToggleSelected( GameObject target )
	{
		UIToggle toggle	=	target.GetComponent<UIToggle>();
		if( toggle == null || !toggle.value )		return;
		
		if( target == m_JoiningMethodToggles[ 0 ].gameObject )
		{
			if(m_Info.GuildProveMethod != GuildProveMethod.Manual)
				Engine.Instance.GuildManager.SendGuildProveMethodChangeRequestPacket( GuildProveMethod.Manual, OnChangedGuildProveMethod );
		}
		else if( target == m_JoiningMethodToggles[ 1 ].gameObject )
		{
			if(m_Info.GuildProveMethod != GuildProveMethod.Auto)
				Engine.Instance.GuildManager.SendGuildProveMethodChangeRequestPacket( GuildProveMethod.Auto, OnChangedGuildProveMethod );
		}
	}
	
	/// <summary>
	/// On success, reloads the view and asks the container to refresh the guild info dialog for
	/// this guild with the argument 1.
	/// </summary>
	void OnChangedGuildProveMethod( bool succeeded, GuildProveMethodChangeRequestPacket sent, GuildProveMethodChangeConfirmPacket received )
	{
		if( !succeeded )			return;

		Invalidate();
		if(!m_bShowOnlyMembers)
			InvalidateList();
		
		Engine.Instance.UIContainer.RefreshGuildInfoDialog( m_Info.GuildID, 1 );
	}
	
	/// <summary>
	/// Passes when the manager's current guild ID equals the cached one. Otherwise it shows the
	/// "not joined" alert, whose confirm and close callbacks both invoke OnClose, and returns
	/// false.
	/// </summary>
	bool CheckIsMyGuild()
	{
		if( Engine.Instance.GuildManager.myGuildInfo.GuildID == m_Info.GuildID )
			return true;
		
		Engine.Instance.UIContainer.CreateDialog( DialogComponent.DialogType.Default, UIStringDatas.GetStringData( UIStringDatas.StringData.GuildDialogTitle ), UIStringDatas.GetStringData( UIStringDatas.StringData.Confirm ), UIStringDatas.GetStringData( UIStringDatas.StringData.GuildHasNotJoinedAlert ), OnClose, OnClose );

		return false;
	}
	
	/// <summary>
	/// Linear search of the last snapshot by UserID. On a miss it returns false with a new default
	/// GuildMemberInfo, so callers must check the result before using member.
	/// </summary>
	bool TryFindMember( UserID userId, out GuildMemberInfo member )
	{
		for( int i=0; i<m_MemberInfoList.Count; ++i )
		{
			if( m_MemberInfoList[i].UserID == userId )
			{
				member	=	m_MemberInfoList[i];
				return true;
			}
		}
		
		member	=	new GuildMemberInfo();
		return false;
	}
}
