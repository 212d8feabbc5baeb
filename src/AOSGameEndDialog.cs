/*
 * Shows the end-game confirmation popup. Start fills the labels from the string table and starts a
 * coroutine that requests banner info from a web endpoint. A second coroutine then downloads the
 * banner image, and the dialog fades in only after that chain ends. If the request errors or runs
 * past the timeout, the banner falls back to a texture from the asset-bundle loader and both link
 * buttons are disabled. The opener must call SetData to supply the confirm and close callbacks,
 * and OnButtonClick routes each click by its sender object.
 */
using UnityEngine;
using System.Collections;
using ServerLibrary.Packets;
using System.Collections.Generic;

public class AOSGameEndDialog : DialogComponent
{
    public UILabel m_titleLabel;
    public UILabel m_infoLabel;
    public UILabel m_otherGameButtonLabel;
    public UILabel m_gameEndButtonLabel;
    public UIButton m_otherGameShow;
    public UIButton m_gameEndDialog;
    public UIButton m_cancelButton;
    public UIButton m_bannerButton;
    public UITexture m_bannerTexture;

    private const string ts_endingPopup = "http://ts-endingpopup.example:10005/Service/Game.aspx";
    private const string endingPopup = "http://endingpopup.example:10005/Service/Game.aspx";
    /// <summary>
    /// Filled by JsonUtility from the response, so the field names must match the JSON keys.
    /// ImageURL feeds the banner download and the other two become the click targets for the link
    /// buttons.
    /// </summary>
    internal class EndingPopupInfo
    {
        public string ImageURL;
        public string PageURL;
        public string LinkURL;
    }
    System.Action OnConfirm;

    string m_otherGameLinkURL;
    string m_bannerLinkURL;

    EndingPopupInfo m_endingPopupInfo = new EndingPopupInfo();
    /// <summary>
    /// The base address is chosen by Config.UdwState: zero selects endingPopup and any other value
    /// selects the ts_ address. The fixed ssn value and the market are then appended as query
    /// parameters.
    /// </summary>
    private string EndingPopupUrl
    {
        get
        {
            string baseUrl = string.Empty;
            if (Config.UdwState == 0)
            {
                baseUrl = endingPopup;
            }
            else
            {
                baseUrl = ts_endingPopup;
            }

            return string.Format("{0}?ssn={1}&market={2}",
                        baseUrl, 48, Config.Market);
        }
    }
    private float TimeOutLimit
    {
        get { return 5f; }
    }

    IEnumerator GetEndingPopupInfo()
    {
        bool timeOut = false;
        float timer = 0f;

        WWW www = new WWW(EndingPopupUrl);
        // Polls once per frame. Unscaled delta time keeps the timer running even when
        // Time.timeScale is zero, so after about five seconds the loop quits without waiting for
        // the request to finish.
        while (!www.isDone && !timeOut)
        {
            yield return null;
            timer += Time.unscaledDeltaTime;
            timeOut = (timer > TimeOutLimit);
        }

        if (timeOut || !string.IsNullOrEmpty(www.error))
        {
            m_bannerTexture.GetComponent<UITextureLoaderFromAssetBundle>().SetTextureName("433_exit");
            m_otherGameShow.isEnabled = false;
            m_bannerButton.isEnabled = false;
            FadeInEffect();
            yield break;
        }


        string json = www.text;
        m_endingPopupInfo = JsonUtility.FromJson<EndingPopupInfo>(json);

        // The fade-in on this path is left to GetImage, so the dialog stays invisible until the
        // image download completes.
        StartCoroutine(GetImage(m_endingPopupInfo.ImageURL));

        m_otherGameLinkURL = m_endingPopupInfo.PageURL;
        m_bannerLinkURL = m_endingPopupInfo.LinkURL;
    }

    protected override void Start()
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameEndBtn);
        m_infoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AskEndGame);
        m_otherGameButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AnotherGameShowBtn);
        m_gameEndButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.EndGameBtn);
        StartCoroutine(GetEndingPopupInfo());
    }


    protected virtual void FadeInEffect()
    {
        TweenAlpha tw = TweenAlpha.Begin(this.gameObject, WaitingTime, 1f);
        tw.from = 0;
        tw.method = UITweener.Method.EaseOut;
        tw.eventReceiver = this.gameObject;
        tw.callWhenFinished = "FadeInFinished";
    }

    private IEnumerator GetImage(string url)
    {
        WWW result = new WWW(url);
        yield return result;
        m_bannerTexture.mainTexture = result.texture;
        FadeInEffect();
    }

    public void SetData(System.Action confirm, System.Action close)
    {
        OnConfirm = confirm;
        // OnDispose is the base dialog's close hook. The confirm callback is only stored here and
        // runs when the end-game button is clicked.
        OnDispose = close;
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == m_otherGameShow.gameObject)
        {
            Application.OpenURL(m_otherGameLinkURL);
        }
        else if (target == m_gameEndDialog.gameObject)
        {
            if (OnConfirm != null)
            {
                OnConfirm();
            }
        }
        else if (target == m_cancelButton.gameObject)
        {
            // Cancel only fades the dialog out and does not run the confirm callback.
            fadeOutEffect();
        }
        else if (target == m_bannerButton.gameObject)
        {
            Application.OpenURL(m_bannerLinkURL);
        }
    }
}
