/*
 * General confirm and cancel popup. The setData overloads fill its labels, an optional cost icon
 * and an auto-confirm timer. The SetData overloads build ready-made messages for rest costs and
 * missing currency. Each button click and the timer run the matching callback at most once, clear
 * it and fade the dialog out.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

public class NormalDialog : DialogComponent
{
    public UIButton ConfirmButton;
    public UIButton ConfirmAllButton;
    public UIButton CancelButton;

    public UILabel TitleLabel;
    public UILabel InfoLabel;
    public UILabel InfoLabel2;
    public UILabel SubInfoLabel;
    public UILabel ConfirmLabel;    
    public UILabel ConfirmAllLabel;


    public UISprite m_goodsSprite;
    public UILabel m_goodsLabel;

    /// <summary>
    /// Cleared after each call, so an assigned callback fires once.
    /// </summary>
    public Action OnConfirm;
	public Action OnConfirmAll;
    public Action OnCancel;

    private int DialogIndex;

    /// <summary>
    /// Exactly -1 disables auto confirm; any other value makes Update count down.
    /// </summary>
    private float m_remainTime = -1;

    public void setData(int index, string _title, string _confirmButtonStr, string _infoStr, float remainTime = -1f, bool closeButtonActive = true)
    {
        DialogIndex = index;
        TitleLabel.text = _title;
        ConfirmLabel.text = _confirmButtonStr;
        InfoLabel.text = _infoStr;
        m_remainTime = remainTime;
        // Only the cancel button is hidden; the other buttons keep their scene state.
        CancelButton.gameObject.SetActive(closeButtonActive);
    }

    public void setDataTutorial(int index, string _title, string _confirmButtonStr, string _confirmAllButtonStr, string _infoStr, float remainTime = -1f, bool closeButtonActive = true)
    {
        DialogIndex = index;
        TitleLabel.text = _title;
        ConfirmLabel.text = _confirmButtonStr;
        ConfirmAllLabel.text = _confirmAllButtonStr;
        InfoLabel.text = _infoStr;
        m_remainTime = remainTime;
        CancelButton.gameObject.SetActive(closeButtonActive);
    }

    public void setData(int index, string _title, string _confirmButtonStr, string _infoStr, string cost, PurchaseType type, string colorCode)
    {
        string currencySpriteName;

        // Types not listed get an empty sprite name.
        if (type == PurchaseType.Gem)
            currencySpriteName = "GemIcon";
        else if (type == PurchaseType.HonorPoint)
            currencySpriteName = "HonorIcon";
        else if (type == PurchaseType.Gold)
            currencySpriteName = "GoldIcon";
        else if (type == PurchaseType.GuildPoint)
            currencySpriteName = "Guild_Point";
        else if (type == PurchaseType.Akkad)
            currencySpriteName = "akkad_icon";
        else
            currencySpriteName = string.Empty;

        m_goodsSprite.spriteName = currencySpriteName;
        // colorCode is put in front of the cost text and acts as color markup.
        m_goodsLabel.text = colorCode + cost;

        // Delegates using the default arguments, so the timer resets to -1 and the cancel button
        // is shown.
        setData(index, _title, _confirmButtonStr, _infoStr);
    }

    public void setData(int index, string _title, string _confirmButtonStr, string _infoStr, int cost, ProductType type, string colorCode)
    {
        string spriteName = string.Empty; 
        // Types without a case keep the empty sprite name.
        switch (type)
        {
            case ProductType.Ticket:
            {
                spriteName = "TicketIcon";
            }
            break;
            case ProductType.Gold:
            {
                spriteName = "GoldIcon";
            }
            break;
            case ProductType.Gem:
            {
                spriteName = "GemIcon";
            }
            break;
            case ProductType.HonorPoint:
            {
                spriteName = "HonorIcon";
            }
            break;
            case ProductType.GuildGold:
            {
                spriteName = "Guild_Gold";
            }
            break;
            case ProductType.GuildPoint:
            {
                spriteName = "Guild_Point";
            }
            break;
        }

        m_goodsSprite.spriteName = spriteName;
        // Uses thousand separators and always shows at least one digit: 1234567 becomes
        // "1,234,567" and 0 becomes "0".
        m_goodsLabel.text = cost.ToString("##,##0");

        setData(index, _title, _confirmButtonStr, _infoStr);
    }

    public void setData(int index, string _title, string _confirmButtonStr, string _infoStr, string _subInfoStr, float remainTime = -1f, bool closeButtonActive = true)
    {
        DialogIndex = index;
        TitleLabel.text = _title;
        ConfirmLabel.text = _confirmButtonStr;
        InfoLabel.text = _infoStr;
        SubInfoLabel.text = _subInfoStr;
        m_remainTime = remainTime;
        CancelButton.gameObject.SetActive(closeButtonActive);

    }

    /// <summary>
    /// With gems, each point of _updateXp costs gemPrice, so a value of 25 shows 100. Other types
    /// clear the icon and leave the info labels unchanged.
    /// </summary>
    public void SetData(int _updateXp, string cost, PurchaseType type)
    {
        TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Notice);

        string currencySpriteName = string.Empty;
        if (type == PurchaseType.Gem)
        {
            currencySpriteName = "GemIcon";
            int gemPrice = 4;
            InfoLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestConfirmExpValue, (_updateXp * gemPrice));
            SubInfoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestConfirmInfo, _updateXp, gemPrice, gemPrice);
        }
        else
            currencySpriteName = string.Empty;
        
        m_goodsSprite.spriteName = currencySpriteName;
        ConfirmLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RestConfirmCostInfo, cost);
    }

    public void SetData(int index
        , PurchaseType purchaseType
        , int needCost, Action onConfirm, Action onCancel)
    {

        // True whenever TutorialIndex is not -3, so the gem branch below adds the shop path only
        // when TutorialIndex equals -3.
        bool notTutorial = Engine.Instance.TutorialGuideManager.TutorialIndex != -3;

        string title = UIStringDatas.GetStringData(UIStringDatas.StringData.Notice);
        string confirmStr = string.Empty;
        string info = string.Empty;
        // Stays -1 unless the gem branch runs, which leads to the plain confirm path below.
        int currency = -1;
        int shopTabType = 0 ;
        switch (purchaseType)
        {
            case PurchaseType.Gem:
                info = UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughGem);
                // 튜토리얼이 끝났을 경우에만 보유 수량을 추가로 보여줌.
                if (!notTutorial)
                {
                    shopTabType = (int)ShopDialog.ShopTabType.Gem;
                    currency = (int)Engine.Instance.InventoryManager.CurrentGem.RawValue;
                    info += UIStringDatas.GetStringData(UIStringDatas.StringData.GemRerserveLack);
                }
                break;
            case PurchaseType.HonorPoint:   // 증표
                info = UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughHonorPoint);
                break;
            case PurchaseType.GuildPoint:      // 정령
                info = UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughGuildPoint);
                break;
            case PurchaseType.Akkad:
                info = UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughAkkad);
                break;
        }

        // currency가 -1 일 경우 그냥 팝업 내부의 기능만 수행.
        if (currency != -1)
        {
            // On the shop path, the caller's onConfirm runs first and then the shop opens on the
            // tab chosen above.
            confirmStr = UIStringDatas.GetStringData(UIStringDatas.StringData.PartyResultGoShop); //"상점으로 이동";
            OnConfirm = () =>
            {
                // 이동 가기 전에 언능 요청
                if (onConfirm != null)
                    onConfirm();

                Engine.Instance.UIContainer.CreateShopDialog(shopTabType);

            };


        }
        else
        {
            confirmStr = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm); // "확인";
            if (onConfirm != null)
            {
                // When onConfirm is null, OnConfirm keeps whatever was assigned to it earlier.
                OnConfirm = onConfirm;
            }
        }

        // OnCancel also keeps its earlier value when onCancel is null. The cost is then shown
        // through the PurchaseType overload with the given color prefix, which also resets the
        // timer.
        if (onCancel != null)
            OnCancel = onCancel;

        // 부족한거 있을경우.

        setData(index, title, confirmStr, info, Util.GetCurrencyFormat(needCost, false), purchaseType, "[FF0000]");
    }

    /// <summary>
    /// text유실 버그 문제로 인해 버튼 사운드만 따로 세팅 할 수 있게 추가함
    /// </summary>
    /// <param name="soundID"></param>
    public void SetConfirmButtonSound(string soundID)
    {
        // Expects the button to carry a FactorialUIPlaySound; only that component's audio ID
        // changes.
        FactorialUIPlaySound button = ConfirmButton.gameObject.GetComponent<FactorialUIPlaySound>();
        button.m_audioID = soundID;
    }


    private void Update()
    {
        // Exactly -1 means no timer. Any other value not above zero, such as -0.5, confirms on the
        // next frame.
        if (m_remainTime == -1f)
            return; ;

        if(m_remainTime > 0f)
        {
            m_remainTime -= Engine.Instance.UnscaledDeltaTime;
        }
        else
        {
            // Set back to -1 first, so the confirm runs only once even if closing takes several
            // frames.
            m_remainTime = -1f;
            if (OnConfirm != null)
                OnConfirm();
            OnConfirm = null;
            Close();
        }

    }

    public void onButtonClick(GameObject _target)
    {
        if (_target == ConfirmButton.gameObject)
        {
            if (OnConfirm != null)
                OnConfirm();

            // Cleared so a second click during the fade cannot run the callback again.
            OnConfirm = null;
        }        
        else if (_target == CancelButton.gameObject)
        {
            if (OnCancel != null)
                OnCancel();

            OnCancel = null;
        }
        else if (_target == ConfirmAllButton.gameObject)
        {
            if (OnConfirmAll != null)
                OnConfirmAll();

            OnConfirmAll = null;
        }
		// Every click fades the dialog, even one that matched no button.
		fadeOutEffect(0f);
    }
    
    public void IgnoreButtonIdentifier() 
    {
        if (ConfirmButton != null) 
        {
            // Both buttons get identifier -1; each button is expected to carry a
            // UIButtonIdentifier.
            ConfirmButton.gameObject.GetComponent<UIButtonIdentifier>().m_identifier = -1;
        }
        
        if (CancelButton != null) 
        {
            CancelButton.gameObject.GetComponent<UIButtonIdentifier>().m_identifier = -1;
        }
        
    }

    public override void DisposeDialog()
    {
        // When IgnoreESCEvent is set, the call does nothing and the dialog stays open.
        if (IgnoreESCEvent)
            return;

        // Runs OnCancel without clearing it, then disposes at once without the fade.
        if (OnCancel != null)
            OnCancel();
        Dispose();
    }

    public void Close()
    {
		fadeOutEffect(0f);
    }
}
