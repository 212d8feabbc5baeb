/*
 * Builds the game's pop-up windows and dialogs from prefab fields and attaches each one under this
 * component so they live in one UI container. Most methods follow the same path: instantiate a
 * prefab, parent it here, reset its local scale, pass the caller's data to the dialog's own
 * setter, then subscribe the optional confirm and cancel callbacks. Dialogs kept in m_ fields are
 * created only when that field is null, so a second call while one is open does nothing or returns
 * the open one. Other dialogs, such as the reward notice and most confirmation dialogs, are
 * created on every call and are either returned or left to run through their callbacks.
 */
using UnityEngine;
using System;
using Assets.Script.Common;
using Assets.Script.Engine;

/// <summary>
/// 생성되는 사항들을 컨테이너화
/// </summary>
public partial class AttachComponent : MonoBehaviour 
{
    /// <summary>
    /// Creates a timed reward notice, plays the obtain sound and returns the window. The text and
    /// icon depend on the reward type. Each call instantiates a new window and overwrites
    /// m_rewardNoticeWindow, so the field only tracks the latest notice. The optional prefix is
    /// placed in front of the localized description.
    /// </summary>
    public NoticeWindow CreateRewardNotice(RewardInfo info , string prefix = null)
    {
        m_rewardNoticeWindow = Instantiate(_rewardNoticeWindow) as NoticeWindow;
        // Assigning transform.parent keeps the object's world position and adjusts its local scale
        // to preserve world size, which is why scale and position are reset to one and zero right
        // after parenting.
        m_rewardNoticeWindow.transform.parent = this.transform;
        m_rewardNoticeWindow.transform.localScale = Vector3.one;
        m_rewardNoticeWindow.transform.localPosition = Vector3.zero;

        string desc = string.Empty;
        string icon = string.Empty;
        
        // Each listed type pairs a localized format string with an icon sprite name. The amount is
        // inserted with the "##,###" pattern, so 1234567 shows as 1,234,567 with the culture's
        // group separator. A value of 0 becomes an empty string, because the pattern has no zero
        // placeholder.
        switch (info.RewardType)
        {
            case RewardType.Gold:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveGold), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_02";
                break;

            case RewardType.Gem:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveGem), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_01";
                break;

            case RewardType.Honor:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveHonorPoint), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_05";
                break;

            case RewardType.RewardRoyalRankExp:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveRoyalRankExp), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_07";
                break;

            case RewardType.RewardExp:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveExp), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_03";
                break;

            case RewardType.RewardTicketCount:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveTicket), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_06";
                break;

            case RewardType.GuildGold:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildGoldObtain), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_09";
                break;

            case RewardType.GuildPoint:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildPointObtain), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_08";
                break;

            // Akkad takes its string from the exploration group and uses a named icon instead of a
            // numbered reward icon.
            case RewardType.Akkad:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ExplorationValueGetAkkad), info.RewardValue.ToString("##,###"));
                icon = "akkad_icon";
                break;

            case RewardType.TICKET_TYPE_COOP:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardTicketCoop), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_13";
                break;

            case RewardType.TICKET_TYPE_DEFENCE:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardTicketDefence), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_14";
                break;

            case RewardType.TICKET_TYPE_FREE_FOR_ALL:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardTicketFreeForAll), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_10";
                break;

            case RewardType.TICKET_TYPE_GUILD_BATTLE:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardTicketGuildBattle), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_11";
                break;

            case RewardType.TICKET_TYPE_PVP_LEAGUE:
                desc = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RewardTicketPvpLeague), info.RewardValue.ToString("##,###"));
                icon = "reward_icon_12";
                break;

            //mail, etc(장비)
            default:
                // Any type not listed above, such as mail or equipment rewards, gets a fixed
                // message with no amount, so RewardValue is not shown for them.
                desc = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceiveMailInfo);
                icon = "reward_icon_04";
                break;
        }

        // A null prefix is turned into an empty string, so the text is exactly the description
        // when the caller gives no prefix.
        if (prefix == null)
        {
            prefix = string.Empty;
        }

        // The notice is set to close on a timer. The sound is played only after the window has
        // been filled.
        m_rewardNoticeWindow.setData(false, prefix + desc , icon, NoticeWindow.CloseType.Timer, 0.005f,false);
        m_rewardNoticeWindow.PlaySound("UI_mission_obtain");
        return m_rewardNoticeWindow;
    }

    /// <summary>
    /// 로비 메인 채팅 Dialog 생성 후 지정 메서드 호출
    /// </summary>
    /// <param name="chatTypes">채팅 할 채널타입 배열</param>
    /// <param name="alpha">채팅창 알파값(기본 : 0)</param>
    public void InitChat(ChatType[] chatTypes, float alpha = 0)
    {
        // Create()함수가 아닌 Init()함수를 호출하는 것은 Loading 화면 비활성 시에도 Chat 출력에 관여하는 버그 수정이 목적이다.
        // - 생성만 했을 뿐, Destroy()가 수행되지 않은 상황에서 다른 화면으로 전환하고 Create()를 다시 호출하는 경우
        // - 부모만 별도로 지정하고 Destry()를 호출하지 않는 경우

        //홈 혹은 엘리시움으로 들어온 경우! 
        if (m_chatDialog == null)
        {
            // The chat dialog is created only on the first call and is kept in m_chatDialog
            // afterwards. It is parented under m_chatObjContainer rather than this transform, and
            // is placed 360 units below the container's origin.
            m_chatDialog = Instantiate(_chatDialog) as ChatDialog;
            m_chatDialog.transform.parent = m_chatObjContainer.transform;
            m_chatDialog.transform.localScale = Vector3.one;
            m_chatDialog.transform.localPosition = new Vector3(0, -360);
        }

        // Initialize runs on every call, including when the dialog already existed, so the channel
        // list always matches the latest caller.
        m_chatDialog.Initialize(chatTypes);
        // Alpha defaults to 0, so unless the caller passes a value, the container is activated
        // while fully transparent.
        m_chatObjContainer.alpha = alpha;
        m_chatObjContainer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates a new dialog on each call from one of two prefabs: isTypeOrigin true uses
    /// _NormalDialog, false uses _NormalDialog2. Callbacks are added with +=, so null ones are
    /// simply skipped. An nDepth of 0 keeps the prefab's own panel depth instead of calling
    /// SetDepthPanel.
    /// </summary>
    public NormalDialog CreateDialog(int index  ,string _title , string _confirmButtonStr , string _infoStr , Action onConfirmAction = null ,Action onCancel = null, int nDepth=0, bool isTypeOrigin = true)
    {
        NormalDialog _dialogObject = isTypeOrigin ? Instantiate(_NormalDialog) as NormalDialog : Instantiate(_NormalDialog2) as NormalDialog;
        _dialogObject.transform.parent = this.gameObject.transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.setData(index, _title, _confirmButtonStr, _infoStr);
        if (onConfirmAction != null)
        {
            _dialogObject.OnConfirm += onConfirmAction;
        }

        if (onCancel != null)
        {
            _dialogObject.OnCancel += onCancel;
        }

        if (nDepth != 0)
            _dialogObject.SetDepthPanel(nDepth);

        return _dialogObject;
    }

    /// <summary>
    /// Returns null on the iPhone player and a newly centred game-end dialog on every other
    /// platform, so callers have to check the result for null.
    /// </summary>
    public AOSGameEndDialog CreateAosGameEndDialog()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return null;
        }

        AOSGameEndDialog aosGameEndDialog = Instantiate(_aosGameEndDialog) as AOSGameEndDialog;

        aosGameEndDialog.transform.parent = transform;
        aosGameEndDialog.transform.localPosition = Vector3.zero;
        aosGameEndDialog.transform.localScale = Vector3.one;

        return aosGameEndDialog;
    }

    public SelectionDialog CreateSelectionDialog(int index , string _title , E_COMMUNITYMENU[] arguments , int blockArgument, Action[] onClickButtons)
    {
                    
        SelectionDialog _dialogObject = null;
      
            // NGUITools.AddChild instantiates the prefab already parented under this object with
            // its local transform reset, so no manual scale or position lines follow. This
            // overload passes one Action per button to SetData.
            _dialogObject = NGUITools.AddChild(this.gameObject, this._SelectionDialog.gameObject).GetComponent<SelectionDialog>(); 
     

        _dialogObject.SetData(_title, arguments, blockArgument, onClickButtons);

        return _dialogObject;
    }

    public SelectionDialog CreateSelectionDialog(int index, string _title, E_COMMUNITYMENU[] arguments, int blockArgument, Action<int> onClickButton)
    {

        SelectionDialog _dialogObject = null;

        // Same as the overload above, except that SetData receives a single Action<int> handler
        // instead of an array of per-button actions.
        _dialogObject = NGUITools.AddChild(this.gameObject, this._SelectionDialog.gameObject).GetComponent<SelectionDialog>();


        _dialogObject.SetData(_title, arguments, blockArgument, onClickButton);

        return _dialogObject;
    }

	/// <summary>
	/// Builds a TimerDialog and passes lifeTime through TimerSetData. Nothing is returned, so
	/// callers can only react through the confirm and cancel callbacks.
	/// </summary>
	public void CreateTimerDialog(int index , string _title , string _confirmButtonStr , string _infoStr ,float lifeTime, Action onConfirmAction = null ,Action onCancel = null)
	{
		TimerDialog _dialogObject = Instantiate(_TimerDialog) as TimerDialog;
		_dialogObject.transform.parent = this.gameObject.transform;
		_dialogObject.transform.localScale = Vector3.one;
		_dialogObject.TimerSetData(index , _title  , _confirmButtonStr , _infoStr, lifeTime);
		if (onConfirmAction != null)
			_dialogObject.OnConfirm += onConfirmAction;

		if (onCancel != null)
			_dialogObject.OnCancel += onCancel;
	}

	/// <summary>
	/// Builds a notice from the _NoticeDialog prefab. It takes only a confirm callback. lifeTime
	/// defaults to -1 and is handed to setData together with closeButtonActive.
	/// </summary>
	public NormalDialog CreateNoticeDialog(int index , string _title , string _confirmButtonStr , string _infoStr, Action onConfirm = null,float lifeTime = (-1), string confirmButtonSound= "", bool closeButtonActive = true, bool ignoreButtonIdentifier =false ,bool ignoreEscEvent=false)
    {
        NormalDialog _dialogObject = Instantiate(_NoticeDialog) as NormalDialog;
        _dialogObject.transform.parent = this.gameObject.transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.setData(index , _title  , _confirmButtonStr , _infoStr, lifeTime, closeButtonActive);
        if (onConfirm != null)
        {
            _dialogObject.OnConfirm += onConfirm;
        }

        // Only a value other than the empty string overrides the button sound. The empty default
        // leaves the prefab's sound in place, while any other value, null included, is forwarded
        // to SetConfirmButtonSound.
        if (confirmButtonSound != string.Empty)
        {
           _dialogObject.SetConfirmButtonSound(confirmButtonSound);
        }

        if (ignoreButtonIdentifier)
        {
            _dialogObject.IgnoreButtonIdentifier();
        }

        // Always assigned, so the dialog's Escape handling follows ignoreEscEvent, which defaults
        // to false.
        _dialogObject.IgnoreESCEvent = ignoreEscEvent;
        return _dialogObject;
    }

    /// <summary>
    /// For a gold shortage, this only shows a plain notice through the engine's UI container and
    /// passes on just onConfirm. Every other purchase type gets a new goods dialog, filled by the
    /// SetData overload that takes the type and the needed count.
    /// </summary>
    public NormalDialog CreateNotEnoughGoodsDialog(int index, PurchaseType type, int needCount, Action onConfirm = null, Action onCancel = null)
    {
        if (type == PurchaseType.Gold)
        {
            NormalDialog noticeDialog = Engine.Instance.UIContainer.CreateNoticeDialog(0,
                UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughGold), 
                onConfirm);

            // Callers receive null here even though a notice was shown, so a null result does not
            // mean that nothing appeared.
            return null;
        } 

        NormalDialog _dialogObject = Instantiate(_GoodsDialog) as NormalDialog;     
        _dialogObject.transform.parent = transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.transform.localPosition = Vector3.zero;
        _dialogObject.SetData(index, type, needCount, onConfirm, onCancel);
        return _dialogObject;
    }

    /// <summary>
    /// Uses the same _NoticeDialog prefab as CreateNoticeDialog, but adds a cancel callback and
    /// always shows the close button.
    /// </summary>
    public NormalDialog CreateConfirmCancelNoticeDialog(int index , string _title , string _confirmButtonStr , string _infoStr, Action onConfirm = null,Action onCancel = null,  float lifeTime = (-1), bool isGameEndDialog = false)
    {
        NormalDialog _dialogObject = Instantiate(_NoticeDialog) as NormalDialog;
        _dialogObject.transform.parent = this.gameObject.transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.setData(index, _title, _confirmButtonStr, _infoStr, lifeTime, true);
        // For game-end use, the panel depth and sorting order are raised to large fixed values so
        // it draws above NGUI panels with lower values. Every UIButtonIdentifier on the dialog or
        // its active children is then removed. Unity's Destroy removes those components at the end
        // of the frame, not immediately.
        if (isGameEndDialog)
        {
            UIPanel panel = _dialogObject.GetComponent<UIPanel>();
            panel.depth = 1899999999;
            panel.sortingOrder = 3000;
            
            var btns = _dialogObject.GetComponentsInChildren<UIButtonIdentifier>();
            for (int i = 0  ; i  < btns.Length ; ++i)
                Destroy(btns[i]);
        }

        if (onConfirm != null)
        {
            _dialogObject.OnConfirm += onConfirm;
        }

        if (onCancel != null)
        {
            _dialogObject.OnCancel += onCancel;
        }
        
        return _dialogObject; 
    }

    //0805 새로만든 유료 구매 팝업 출력
    public void CreateGoodsDialog(int index  , string _title , string _confirmButtonStr , string _infoStr ,string cost, PurchaseType type ,Action onConfirmAction = null ,Action onCancel = null, string colorCode="")
    {
        // The dialog is not returned; all interaction comes back through the callbacks. colorCode
        // defaults to an empty string and is passed through as is.
        NormalDialog _dialogObject = Instantiate(_GoodsDialog) as NormalDialog;
        _dialogObject.transform.parent = this.gameObject.transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.setData(index , _title  , _confirmButtonStr , _infoStr ,cost, type, colorCode);
        if (onConfirmAction != null)
        {
            _dialogObject.OnConfirm += onConfirmAction;
        }

        if (onCancel != null)
        {
            _dialogObject.OnCancel += onCancel;
        }

        // Only cash purchases call CashBuyer.Instance.ProcessPendingPurchase. The call comes after
        // the dialog exists and its callbacks are subscribed.
        if (type == PurchaseType.Cash)
        {
            CashBuyer.Instance.ProcessPendingPurchase();
        }
    }

    /// <summary>
    /// This overload builds the _restComfirmPopupDialog prefab and fills it from an XP amount, a
    /// cost and a purchase type, with no index, title or text strings. It has no cash-purchase
    /// step.
    /// </summary>
    public void CreateGoodsDialog(int _updateXp, string cost, PurchaseType type, Action onConfirmAction = null, Action onCancel = null)
    {
        NormalDialog _dialogObject = Instantiate(_restComfirmPopupDialog) as NormalDialog;
        _dialogObject.transform.parent = this.gameObject.transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.SetData(_updateXp, cost, type);
        if (onConfirmAction != null)
        {
            _dialogObject.OnConfirm += onConfirmAction;
        }

        if (onCancel != null)
        {
            _dialogObject.OnCancel += onCancel;
        }
    }

    /// <summary>
    /// Same flow as CreateGoodsDialog, but it uses the _PurchaseDialog prefab, an integer cost and
    /// a ProductType instead of a PurchaseType.
    /// </summary>
    public void CreatePurchaseDialog(int index , string _title , string _confirmButtonStr , string _infoStr ,int cost, ProductType type , Action onConfirmAction = null ,Action onCancel = null, string colorCode="")
    {
        NormalDialog _dialogObject = Instantiate(_PurchaseDialog) as NormalDialog;
        _dialogObject.transform.parent = this.gameObject.transform;
        _dialogObject.transform.localScale = Vector3.one;
        _dialogObject.setData(index , _title  , _confirmButtonStr , _infoStr ,cost, type, colorCode);
        if (onConfirmAction != null)
        {
            _dialogObject.OnConfirm += onConfirmAction;
        }

        if (onCancel != null)
        {
            _dialogObject.OnCancel += onCancel;
        }
    }

    public NormalInputDialog CreateNormalInputDialog(string title, string mainDesc, string subDesc, 
        string inputDefaultTxt, int inputMaxLimit, string confirmTxt, 
        PurchaseType purchaseType=PurchaseType.None, string purchaseCost= null)
    {
        // GetComponent on the instantiated dialog returns the NormalInputDialog on that same
        // object. With the defaults PurchaseType.None and a null cost, the input dialog is shown
        // without a price.
        NormalInputDialog normalInputDialog = ((Instantiate(_NormalInputDialog) as NormalInputDialog).GetComponent<NormalInputDialog>());
        normalInputDialog.transform.parent = transform;
        normalInputDialog.transform.localScale = Vector3.one;

        normalInputDialog.SetData(title, mainDesc, subDesc, inputDefaultTxt, inputMaxLimit, confirmTxt, purchaseType, purchaseCost);

        return normalInputDialog;
    }

    public void CreateGradeSellDialog(ItemTab tab)
    {
        // Created only while the field is null. Unity's overloaded == treats a destroyed object as
        // null, so once this dialog is destroyed the next call makes a new one. While it is still
        // alive, the call does nothing and the new tab is ignored.
        if (m_itemGradeSellDialog == null)
        {
            m_itemGradeSellDialog = Instantiate(m_itemGradeSellDialogPrefeb);
            m_itemGradeSellDialog.transform.parent = gameObject.transform;
            m_itemGradeSellDialog.transform.localScale = Vector3.one;
            m_itemGradeSellDialog.SetData(tab);
        }
    }

    public void CreateGradeDisassembleDialog(ItemTab tab)
    {
        // Uses the same guard as the sell dialog: a call made while the disassemble dialog exists
        // keeps the old tab.
        if (m_itemGradeDisassembleDialog == null)
        {
            m_itemGradeDisassembleDialog = Instantiate(m_itemGradeDisassembleDialogPrefeb);
            m_itemGradeDisassembleDialog.transform.parent = gameObject.transform;
            m_itemGradeDisassembleDialog.transform.localScale = Vector3.one;
            m_itemGradeDisassembleDialog.SetData(tab);
        }
    }

    /// <summary>
    /// 현재 아이템보다 능력치가 높은 아이템을 보여줩니다.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="onConfirm"></param>
    /// <param name="onCancel"></param>
    public void CreateBetterEquipedItemDialog(ServerLibrary.Packets.InventoryItem item, Action<ItemID> onConfirm, Action onCancel)
    {
        // Not stored in a field, so every call opens another instance.
        BetterEquipedItemDialog dialog = Instantiate(_betterEquipedItemDialog) as BetterEquipedItemDialog;
        dialog.transform.parent = gameObject.transform;
        dialog.transform.localScale = Vector3.one;
       
        dialog.SetData(item, onConfirm, onCancel);
    }
    

	public BetterEquipedItemChangeValueListDialog CreateBetterEquipedItemChangeValueListDialog()
	{
		// Returned without any data; the caller is expected to fill it.
		BetterEquipedItemChangeValueListDialog dialog = Instantiate(_betterEquipedItemChangeValueListDialog) as BetterEquipedItemChangeValueListDialog;
		dialog.transform.parent = gameObject.transform;
		dialog.transform.localScale = Vector3.one;
		
		return dialog;
	}

	public OptionInfoDialog CreateOptionInfoDialog()
	{
		// Like the change-value list dialog, it is returned empty for the caller to configure.
		OptionInfoDialog dialog = Instantiate(_optionInfoDialog) as OptionInfoDialog;
		dialog.transform.parent = gameObject.transform;
		dialog.transform.localScale = Vector3.one;
		
		return dialog;
	}

    public void CreateItemDisassembleDialog(ServerLibrary.Packets.InventoryItem item)
    {
        // Only one disassemble dialog exists at a time, and the item is applied only when that
        // dialog is first created.
        if (m_itemDisassembleDialog == null)
        {
            m_itemDisassembleDialog = Instantiate(_itemDisassembleDialog);
            m_itemDisassembleDialog.transform.parent = gameObject.transform;
            m_itemDisassembleDialog.transform.localScale = Vector3.one;
            m_itemDisassembleDialog.SetData(item);
        }
    }

    public void CreateGetItemDialog(int fontColor, string iconURL, string itemTitle, Action returnAction)
    {
        // The icon URL, font colour, title and return action are applied only when a new dialog is
        // created. Calls made while one exists are ignored.
        if (m_getItemDialog == null)
        {
            m_getItemDialog = Instantiate(_getItemDialog);
            m_getItemDialog.transform.parent = gameObject.transform;
            m_getItemDialog.transform.localScale = Vector3.one;
            m_getItemDialog.setData(fontColor, iconURL, itemTitle, returnAction);

        }
    }

    public void CreateNameChangeDialog(int id, Action<long> onConfirm)
    {
        if (m_nameChangeDialog == null)
        {
            // SetData and the confirm subscription run before parenting, while the object is still
            // at the scene root. Position is reset to zero along with the scale.
            m_nameChangeDialog = Instantiate(_nameChangeDialog);
            m_nameChangeDialog.SetData(id);
            m_nameChangeDialog.OnComfirm += onConfirm;
            m_nameChangeDialog.transform.parent = gameObject.transform;
            m_nameChangeDialog.transform.localScale = Vector3.one;
            m_nameChangeDialog.transform.localPosition = Vector3.zero;
        }
    }

    public void CreateUserNameChangeDialog(int id, Action<long> onConfirm)
    {
        if (m_usernameChangeDialog == null)
        {
            // Mirrors the name-change dialog using its own prefab and field, so both can be open
            // at once.
            m_usernameChangeDialog = Instantiate(_usernameChangeDialog);
            m_usernameChangeDialog.SetData(id);
            m_usernameChangeDialog.OnComfirm += onConfirm;
            m_usernameChangeDialog.transform.parent = gameObject.transform;
            m_usernameChangeDialog.transform.localScale = Vector3.one;
            m_usernameChangeDialog.transform.localPosition = Vector3.zero;
        }
    }

    public void CreateJewarlySelectDialog(int mailNo,Action<long> onConfirm , int id)
    {
        if (m_jewelryItemSelectDialog == null)
        {
            // The jewelry selection dialog gets the mail number and id through OnSetData instead
            // of SetData.
            m_jewelryItemSelectDialog = Instantiate(_JewelryItemSelectDialog);
            m_jewelryItemSelectDialog.OnSetData(mailNo , id);
            m_jewelryItemSelectDialog.OnComfirm += onConfirm;
            m_jewelryItemSelectDialog.transform.parent = gameObject.transform;
            m_jewelryItemSelectDialog.transform.localScale = Vector3.one;
            m_jewelryItemSelectDialog.transform.localPosition = Vector3.zero;
        }
    }

    public void CreateEquipItemTypeSelectDialog(int mileageStep , GradeType grade = GradeType.X , Action<ItemType> itemSelectEvent=null)
    {
        if (m_equipItemTypeSelectDialog == null)
        {
            // grade defaults to GradeType.X. A null itemSelectEvent is passed to SetData as is.
            m_equipItemTypeSelectDialog = Instantiate(_equipItemTypeSelectDialog);
            m_equipItemTypeSelectDialog.SetData(mileageStep, grade,itemSelectEvent);
            m_equipItemTypeSelectDialog.transform.parent = gameObject.transform;
            m_equipItemTypeSelectDialog.transform.localScale = Vector3.one;
            m_equipItemTypeSelectDialog.transform.localPosition = Vector3.zero;
        }
    }

    public void CreateItemSelectDialog(int mailNo,int itemType ,GradeType itemGrade,Action<long> onConfirm)
    {
        if (m_itemSelectDialog == null)
        {
            // The confirm handler goes into SetData together with the item type, grade and mail
            // number, instead of being subscribed to an event.
            m_itemSelectDialog = Instantiate(_ItemSelectDialog);
            m_itemSelectDialog.SetData(itemType, itemGrade, mailNo, onConfirm);
            m_itemSelectDialog.transform.parent = gameObject.transform;
            m_itemSelectDialog.transform.localScale = Vector3.one;
            m_itemSelectDialog.transform.localPosition = Vector3.zero;
        } 
    }


    public void CreateItemLevelUpSuccessDialog(ServerLibrary.Packets.InventoryItem item)
    {
        // Data is set after the transform is reset. A call made while the dialog is open keeps the
        // earlier item.
        if (m_itemLevelUpSuccessDialog == null)
        {
            m_itemLevelUpSuccessDialog = Instantiate(_ItemLevelUpSuccessDialog);
            m_itemLevelUpSuccessDialog.transform.parent = gameObject.transform;
            m_itemLevelUpSuccessDialog.transform.localScale = Vector3.one;
            m_itemLevelUpSuccessDialog.transform.localPosition = Vector3.zero;
            m_itemLevelUpSuccessDialog.SetData(item);
        }
    }

    public void CreateItemExpUpDialog(ServerLibrary.Packets.InventoryItem item, ServerLibrary.Packets.ItemExp newExp,Action upgrade)
    {
        if (m_itemExpUpDialog == null)
        {
            m_itemExpUpDialog = Instantiate(_ItemExpUpDialog);
            m_itemExpUpDialog.transform.parent = gameObject.transform;
            m_itemExpUpDialog.transform.localScale = Vector3.one;
            m_itemExpUpDialog.transform.localPosition = Vector3.zero;
            m_itemExpUpDialog.SetData(item, newExp);
            // OnUpgradeDelegate is assigned rather than added to, so it replaces any handler
            // already held by the new instance.
            m_itemExpUpDialog.OnUpgradeDelegate = upgrade;
        }

        
    }

    public void CreateFriendChoiceDialog()
    {
        if (m_friendChoiceDialog == null)
        {
            // Created with no data; only parenting and scale are set.
            m_friendChoiceDialog = Instantiate(_friendChoiceDialog);
            m_friendChoiceDialog.transform.parent = gameObject.transform;
            m_friendChoiceDialog.transform.localScale = Vector3.one;
        }
    }


    public void CreateTutorialDialog(TutorialGuideInfo info, Func<bool> nextFlow, Func<bool> jumpMap, Action onSkip, Action onSkipAll)
    {
       // Unlike the other guarded dialogs, the tutorial dialog is reused and its data is reapplied
       // on every call, so each call moves it to the given guide step.
       if (m_tutorialDialog == null)
       {
           m_tutorialDialog = Instantiate(_tutorialDialog) as TutorialDialog;
           m_tutorialDialog.transform.parent = gameObject.transform;
           m_tutorialDialog.transform.localScale = Vector3.one;
       }

        // The lock state is set before SetData. OnSkip and OnSkipAll are assigned with =,
        // replacing earlier handlers, and are also passed into SetData.
        m_tutorialDialog.SetLockHalt = info.LockHalt;
   
        m_tutorialDialog.OnSkip = onSkip;
        m_tutorialDialog.OnSkipAll = onSkipAll;

        m_tutorialDialog.SetData(info, nextFlow, jumpMap, onSkip, onSkipAll);
         
    }

    /// <summary>
    /// This overload takes each guide field separately instead of a TutorialGuideInfo. It follows
    /// the same flow: create once, then refill on every call.
    /// </summary>
    public void CreateTutorialDialog(TutorialGuideInfo.GuideType guideStepType, string npcSprite, string titleText, string dialogText, bool maskEnable,
                                       Vector2 maskCenter, Vector2 maskSize,
                                       TutorialGuideInfo.AnchorType anchor, TutorialGuideInfo.MaskShapeType maskShape, TutorialGuideInfo.MaskBorderType maskBorder, TutorialGuideInfo.BubbleDirectionType bubbleDirection,
                                       int remainTime,
                                       bool useOnlyRemainTime, bool pause, bool skipEnabled,
                                       bool showPointer, int pointerAngle,
                                       bool lockHalt,
                                        Func<bool> nextFlow,
                                        Func<bool> jumpMap,   
                                        Action onSkip, 
                                        Action onSkipAll)
    {

        

        if (m_tutorialDialog == null)
        {
            m_tutorialDialog = Instantiate(_tutorialDialog) as TutorialDialog;
            m_tutorialDialog.transform.parent = gameObject.transform;
            m_tutorialDialog.transform.localScale = Vector3.one;          
        }

        m_tutorialDialog.SetLockHalt = lockHalt;

        m_tutorialDialog.OnSkip = onSkip;
        m_tutorialDialog.OnSkipAll = onSkipAll;

        m_tutorialDialog.SetData(guideStepType, npcSprite, titleText, dialogText, maskEnable, maskCenter, maskSize, anchor, maskShape, maskBorder, bubbleDirection, remainTime, useOnlyRemainTime, 
                                    pause, skipEnabled, showPointer, pointerAngle, nextFlow, jumpMap, onSkip, onSkipAll);
    
    }

    /// <summary>
    /// Does nothing before the tutorial dialog has been created. Otherwise it shows or hides the
    /// dialog's GameObject without changing its data.
    /// </summary>
    public void SwitchTutorialPanel(bool isActive)
    {
        if (m_tutorialDialog == null)
        {
            return;
        }

        

        m_tutorialDialog.gameObject.SetActive(isActive);
    }

    public void DestroyTutorialDialog()
    {
        if (m_tutorialDialog != null)
        {
            // Starts the dialog's fade-out with 0 as the argument and leaves m_tutorialDialog as
            // is. The Create methods reuse whatever object the field still refers to.
            m_tutorialDialog.fadeOutEffect(0f);
        }
    }

    public void CreateBoolDialog(string title, string buttonStr0, string buttonStr1, Action SelectAction0, Action SelectAction1)
    {
        // Holds two buttons, each with its own label and action. They are set only when the dialog
        // is first created.
        if (m_boolDialog == null)
        {
            m_boolDialog = Instantiate(_boolDialog);
            m_boolDialog.transform.parent = gameObject.transform;
            m_boolDialog.transform.localScale = Vector3.one;

            m_boolDialog.SetData(title, buttonStr0, buttonStr1, SelectAction0, SelectAction1);
        }
    }

   
    public OptionChangeDialog CreateOptionChangeDialog(ServerLibrary.Packets.InventoryItem item)
    {
        
        // Returns the open dialog when one exists without applying the new item, so the caller can
        // receive a dialog set up for an earlier item.
        if (m_optionChangeDialog == null)
        {
            m_optionChangeDialog = Instantiate(_optionChangeDialog);
            m_optionChangeDialog.transform.parent = gameObject.transform;
            m_optionChangeDialog.transform.localScale = Vector3.one;
            m_optionChangeDialog.transform.localPosition = Vector3.zero;
            m_optionChangeDialog.SetData(item);
        }

        return m_optionChangeDialog;
    }

    public ExistingOptionChagneDialog CreateExistingOptionChangeDialog(ServerLibrary.Packets.InventoryItem item)
    {

        // Same pattern as CreateOptionChangeDialog, with false passed as the second SetData
        // argument.
        if (m_existingOptionChangeDialog == null)
        {
            m_existingOptionChangeDialog = Instantiate(_existingOptionChagneDialog);
            m_existingOptionChangeDialog.transform.parent = gameObject.transform;
            m_existingOptionChangeDialog.transform.localScale = Vector3.one;
            m_existingOptionChangeDialog.transform.localPosition = Vector3.zero;
            m_existingOptionChangeDialog.SetData(item , false);
        }

        return m_existingOptionChangeDialog;
    }


    public ItemRewardCompleteDialog CreateItemRewardCompleteDialog(GetItemCause getType, GachaResult rewardItem, Action<GachaResult> onConfirm)
    {
        // Every call builds a new dialog through InstantiateItemRewardCompleteDialog, which
        // replaces m_itemRewardCompleteDialog, and fills it with a gacha result.
        ItemRewardCompleteDialog itemDialog = InstantiateItemRewardCompleteDialog();
        itemDialog.SetData(getType, rewardItem, onConfirm);
        return itemDialog;
    }


    public ItemRewardCompleteDialog CreateItemRewardCompleteDialog(GetItemCause getType, RewardInfo Info , string prefix=null ,Action onConfirm = null)
    {
        ItemRewardCompleteDialog itemDialog = InstantiateItemRewardCompleteDialog();
        itemDialog.SetData(getType, Info, prefix, onConfirm);
        // The field was just set by InstantiateItemRewardCompleteDialog, so it is the same object
        // as itemDialog.
        return m_itemRewardCompleteDialog;
    }


    /// <summary>
    /// Shared by both CreateItemRewardCompleteDialog overloads. It leaves the dialog empty, so the
    /// caller must call SetData.
    /// </summary>
    private ItemRewardCompleteDialog InstantiateItemRewardCompleteDialog()
    {
        m_itemRewardCompleteDialog = Instantiate(_itemRewardCompleteDialog) as ItemRewardCompleteDialog;
        m_itemRewardCompleteDialog.transform.parent = gameObject.transform;
        m_itemRewardCompleteDialog.transform.localScale = Vector3.one;
        return m_itemRewardCompleteDialog;
    }

    public ItemRewardCompleteTextureDialog CreateItemRewardTextureCompleteDialog(GetItemCause getType, GachaResult rewardItem, Action<GachaResult> onConfirm)
    {
        // Follows the same flow for the texture variant: a helper does the instantiation, then the
        // gacha result and the callback are set.
        ItemRewardCompleteTextureDialog textureDialog = InstantiateItemRewardTextureCompleteDialog();
        textureDialog.SetData(getType, rewardItem, onConfirm);
        return textureDialog;
    }
}
