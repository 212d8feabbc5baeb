/*
 * Runs the boot screen's UI: ChangeState picks which panels and login buttons are visible,
 * ProgressUpdate drives the loading bar, and widget callbacks from toggles, the ID input and
 * buttons are passed on to the public Action fields that an outside controller assigns. The
 * controller sets those handlers, switches states and reads m_agreeState and CurrentState.
 * Dialogs, the event pop-up and the cartoon cutscene are instantiated from serialized prefabs as
 * children of this object's transform. Handlers left null are skipped, so a click then does
 * nothing beyond logging.
 */
using Assets.Script;
using System;
using UnityEngine;

public class BootingSceneUI : MonoBehaviour
{
	/// <summary>
	/// Each value names a screen layout applied by ChangeState; Guest has no case there, so
	/// switching to it only updates CurrentState and leaves the visible widgets unchanged.
	/// </summary>
	public enum State
	{
		Logo,
		Agree,
		ProgressBar,
		LoginPc,
		LoginGoogle,
		LoginGamecenter,
		Guest,
		OnlyBackGround,
		Empty
	}

	[SerializeField]
	public LogoScene m_logoScene;

	[SerializeField]
	public UIProgressBar m_progress;

	[SerializeField]
	public Transform m_progressLight;

	[SerializeField]
	public UISprite m_titleSprite;

	[SerializeField]
	public NormalDialog m_dialogPrefeb;

	[SerializeField]
	public NormalDialog m_noticePrefab;

	[SerializeField]
	public EventPopUp m_eventPopUpPrefeb;

	[SerializeField]
	public GameObject m_titleContainer;

	[SerializeField]
	private CartoonCutScene m_cartoonCutScenePrefab;

	[SerializeField]
	public UILabel m_loadingStatusLabel;

	[SerializeField]
	public UILabel m_progressPercentLabel;

	[SerializeField]
	public UILabel m_versionLabel;

	[SerializeField]
	public UIInput m_pcVersionLoginID;

	[SerializeField]
	public UIButton m_facebookLoginButton;

	[SerializeField]
	public UIButton m_googleLoginButton;

	[SerializeField]
	public UIButton m_gamecenterLoginButton;

	[SerializeField]
	public UIButton m_twitterLoginButton;

	[SerializeField]
	public UIButton m_guestLoginButton;

	[SerializeField]
	public UIButton m_agreementButton;

	[SerializeField]
	public UIButton m_touchScreenButton;

	[SerializeField]
	public UIButton m_pcVersionLoginButton;

	[SerializeField]
	public UIToggle m_agreeToggle0;

	[SerializeField]
	public UIToggle m_agreeToggle1;

	[SerializeField]
	public UIToggle m_agreeToggle2;

	[SerializeField]
	public UIToggle m_agreeToggle3;

	[SerializeField]
	public UIToggle m_agreeToggle4;

	[SerializeField]
	public UIToggle m_agreeToggle5;

	[SerializeField]
	public UIToggle m_allAgreeToggle;

	[SerializeField]
	public GameObject m_resourceLodinGameObject;

	[SerializeField]
	public GameObject m_agreementGameObject;

	[SerializeField]
	public GameObject m_BackgroundGameObject;

	[SerializeField]
	public GameObject m_agreementModalGameObject;

	/// <summary>
	/// Login handlers are invoked from OnButtonClick when the matching button's GameObject is the
	/// click target; they take no arguments, so the controller must know which provider it wired to
	/// which field.
	/// </summary>
	public Action OnGoogleButtonClickEvent;

	public Action OnGamecenterButtonClickEvent;

	public Action OnFaceBookButtonClickEvent;

	public Action OnTwitterButtonClickEvent;

	public Action OnGuestLoginButtonClickEvent;

	public Action OnAgreeButonClickEvent;

	public Action OnScreenTouchButtonClickEvent;

	/// <summary>
	/// Receives the raw text of m_pcVersionLoginID at click time.
	/// </summary>
	public Action<string> OnPcVersionLoginButtonClickEvent;

	public Action OnGuestVersionLoginButtonClickEvent;

	[SerializeField]
	public UILabel m_pcAccauntLabel;

	[SerializeField]
	public UILabel m_pcAccauntButtonLabel;

	private EventPopUp m_eventPopUp;

	private CartoonCutScene m_cartoonCutScene;

	/// <summary>
	/// Local x offset of the progress light at full progress; ProgressUpdate scales it linearly by
	/// the progress value.
	/// </summary>
	[SerializeField]
	private int lightSettingPosition;

	/// <summary>
	/// Written only by ChangeState; before the first call it holds the enum default, Logo.
	/// </summary>
	private State m_state;

	[HideInInspector]
	public bool[] m_agreeState = new bool[4];

	public State CurrentState
	{
		get
		{
			return m_state;
		}
	}

	/// <summary>
	/// Clears all six agreement toggles so the screen opens unchecked, and disables the PC login
	/// button until OnInputChange sees a long enough ID.
	/// </summary>
	private void Start()
	{
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null).EndInit();
		m_agreeToggle0.value = false;
		m_agreeToggle1.value = false;
		m_agreeToggle2.value = false;
		m_agreeToggle3.value = false;
		m_agreeToggle4.value = false;
		m_agreeToggle5.value = false;
		m_pcVersionLoginButton.isEnabled = false;
		m_versionLabel.text = "Ver : " + ExecuteVersion.GetVersionString();
	}

	/// <summary>
	/// Each case sets visibility explicitly instead of toggling, so the result mostly does not
	/// depend on the previous state; the Empty case does not touch the PC login field or button, so
	/// they keep whatever LoginPc or another state left.
	/// </summary>
	public void ChangeState(State state)
	{
		m_state = state;
		switch (state)
		{
		// Logo shows only the logo scene; the background stays hidden too.
		case State.Logo:
			m_logoScene.gameObject.SetActive(true);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(false);
			m_BackgroundGameObject.SetActive(false);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_pcVersionLoginID.gameObject.SetActive(false);
			m_pcVersionLoginButton.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(false);
			m_twitterLoginButton.gameObject.SetActive(false);
			m_guestLoginButton.gameObject.SetActive(false);
			break;
		case State.Agree:
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(true);
			m_resourceLodinGameObject.SetActive(false);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_pcVersionLoginID.gameObject.SetActive(false);
			m_pcVersionLoginButton.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(false);
			m_twitterLoginButton.gameObject.SetActive(false);
			m_guestLoginButton.gameObject.SetActive(false);
			break;
		case State.OnlyBackGround:
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(false);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_pcVersionLoginID.gameObject.SetActive(false);
			m_pcVersionLoginButton.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(false);
			m_twitterLoginButton.gameObject.SetActive(false);
			m_guestLoginButton.gameObject.SetActive(false);
			break;
		// Only state that shows the bar and both labels; ProgressUpdate can be called in other
		// states but its output stays hidden.
		case State.ProgressBar:
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(true);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(true);
			m_loadingStatusLabel.gameObject.SetActive(true);
			m_progressPercentLabel.gameObject.SetActive(true);
			m_pcVersionLoginID.gameObject.SetActive(false);
			m_pcVersionLoginButton.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(false);
			m_twitterLoginButton.gameObject.SetActive(false);
			m_guestLoginButton.gameObject.SetActive(false);
			break;
		// Google and Game Center layouts differ only in which platform button is shown; Facebook,
		// Twitter and guest buttons appear in both.
		case State.LoginGoogle:
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(true);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_pcVersionLoginID.gameObject.SetActive(false);
			m_pcVersionLoginButton.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(true);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(true);
			m_twitterLoginButton.gameObject.SetActive(true);
			m_guestLoginButton.gameObject.SetActive(true);
			break;
		case State.LoginGamecenter:
			// Runs on every entry into this state, so switching to LoginGamecenter repeatedly
			// repeats the analytics call.
			SingletonMonoBehaviour<AnalyticsSingleton>.Instance.LogoutIosGamecenterCancel();
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(true);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_pcVersionLoginID.gameObject.SetActive(false);
			m_pcVersionLoginButton.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(true);
			m_facebookLoginButton.gameObject.SetActive(true);
			m_twitterLoginButton.gameObject.SetActive(true);
			m_guestLoginButton.gameObject.SetActive(true);
			break;
		case State.LoginPc:
			// Labels are filled from SystemMessage here, each time the state is entered, before
			// the input and button become visible.
			m_pcAccauntLabel.text = SystemMessage.Get(SystemMessage.Key.NoticeId);
			m_pcAccauntButtonLabel.text = SystemMessage.Get(SystemMessage.Key.TrunkServerButton);
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(true);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_pcVersionLoginID.gameObject.SetActive(true);
			m_pcVersionLoginButton.gameObject.SetActive(true);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(false);
			m_twitterLoginButton.gameObject.SetActive(false);
			m_guestLoginButton.gameObject.SetActive(false);
			break;
		// Duplicate progress and label lines only repeat the same SetActive(false) calls and
		// change nothing.
		case State.Empty:
			m_logoScene.gameObject.SetActive(false);
			m_agreementGameObject.gameObject.SetActive(false);
			m_resourceLodinGameObject.SetActive(false);
			m_BackgroundGameObject.SetActive(true);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_progressPercentLabel.gameObject.SetActive(false);
			m_progress.gameObject.SetActive(false);
			m_loadingStatusLabel.gameObject.SetActive(false);
			m_googleLoginButton.gameObject.SetActive(false);
			m_gamecenterLoginButton.gameObject.SetActive(false);
			m_facebookLoginButton.gameObject.SetActive(false);
			m_twitterLoginButton.gameObject.SetActive(false);
			m_guestLoginButton.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Expects value in 0..1. The percent is truncated, not rounded: 0.456 gives 45 and the label
	/// "45%". The light is shown only between 0.025 and 0.975 so it is hidden at the bar's ends;
	/// with lightSettingPosition 400 and value 0.5 it sits at x = 200.
	/// </summary>
	public void ProgressUpdate(string loadingTip, float value)
	{
		m_loadingStatusLabel.text = loadingTip;
		string text = (int)(value * 100f) + "%";
		m_progressPercentLabel.text = text;
		m_progress.value = value;
		m_progressLight.gameObject.SetActive(value >= 0.025f && value <= 0.975f);
		m_progressLight.localPosition = new Vector3((float)lightSettingPosition * value, 0f, 0f);
	}

	/// <summary>
	/// The target argument is ignored, which lets AllAgreeButtonClick call this with null.
	/// </summary>
	public void OnToggleStateChange(GameObject target)
	{
		// Toggles 3 and 5 are not copied; slot 3 takes toggle 4.
		m_agreeState[0] = m_agreeToggle0.value;
		m_agreeState[1] = m_agreeToggle1.value;
		m_agreeState[2] = m_agreeToggle2.value;
		m_agreeState[3] = m_agreeToggle4.value;
	}

	/// <summary>
	/// Checking "all agree" sets only toggles 0, 1, 2 and 4, the ones mirrored into m_agreeState,
	/// while unchecking clears all six.
	/// </summary>
	public void AllAgreeButtonClick()
	{
		if (m_allAgreeToggle.value)
		{
			m_agreeToggle0.value = true;
			m_agreeToggle1.value = true;
			m_agreeToggle2.value = true;
			m_agreeToggle4.value = true;
		}
		else
		{
			m_agreeToggle0.value = false;
			m_agreeToggle1.value = false;
			m_agreeToggle2.value = false;
			m_agreeToggle3.value = false;
			m_agreeToggle4.value = false;
			m_agreeToggle5.value = false;
		}
		// Called directly so m_agreeState matches the toggles as soon as this handler returns.
		OnToggleStateChange(null);
	}

	public void OnInputChange()
	{
		// Enabled only for two or more characters: "a" leaves the button disabled, "ab" enables
		// it.
		m_pcVersionLoginButton.isEnabled = m_pcVersionLoginID.value.Length > 1;
	}

	/// <summary>
	/// Dispatches by comparing the clicked GameObject with each button's GameObject in turn; a
	/// branch that matches invokes its handler if one is set and returns, so at most one handler
	/// runs per click.
	/// </summary>
	public void OnButtonClick(GameObject target)
	{
		if (target == m_googleLoginButton.gameObject)
		{
			if (OnGoogleButtonClickEvent != null)
			{
				OnGoogleButtonClickEvent();
			}
			Util.DevLog("Click");
		}
		if (target == m_gamecenterLoginButton.gameObject)
		{
			if (OnGamecenterButtonClickEvent != null)
			{
				OnGamecenterButtonClickEvent();
			}
			Util.DevLog("Click");
			return;
		}
		if (target == m_facebookLoginButton.gameObject)
		{
			if (OnFaceBookButtonClickEvent != null)
			{
				OnFaceBookButtonClickEvent();
			}
			Util.DevLog("Click");
			return;
		}
		if (target == m_twitterLoginButton.gameObject)
		{
			if (OnTwitterButtonClickEvent != null)
			{
				OnTwitterButtonClickEvent();
			}
			Util.DevLog("Click");
			return;
		}
		if (target == m_guestLoginButton.gameObject)
		{
			if (OnGuestLoginButtonClickEvent != null)
			{
				OnGuestLoginButtonClickEvent();
			}
			Util.DevLog("Click");
			return;
		}
		if (target == m_agreementButton.gameObject)
		{
			if (OnAgreeButonClickEvent != null)
			{
				OnAgreeButonClickEvent();
				// The agreement modal opens only when a handler is attached; with no handler the
				// click changes nothing.
				m_agreementModalGameObject.SetActive(true);
			}
			return;
		}
		if (target == m_touchScreenButton.gameObject)
		{
			Util.DevLogFormat("OnScreenTouchButtonClickEvent : {0}", target.name);
			if (OnScreenTouchButtonClickEvent != null)
			{
				OnScreenTouchButtonClickEvent();
			}
			return;
		}
		// Unlike the other branches, this one requires a handler before it matches at all.
		if (target == m_pcVersionLoginButton.gameObject && OnPcVersionLoginButtonClickEvent != null)
		{
			OnPcVersionLoginButtonClickEvent(m_pcVersionLoginID.value);
		}
	}

	/// <summary>
	/// Public non-cancelable form; isNormalType true uses m_dialogPrefeb, false uses
	/// m_noticePrefab.
	/// </summary>
	public NormalDialog CreateDialog(int index, string _title, string _confirmButtonStr, string _infoStr, Action onConfirmAction = null, bool isNormalType = true)
	{
		return CreateDialog(index, _title, _confirmButtonStr, _infoStr, false, onConfirmAction, null, isNormalType);
	}

	/// <summary>
	/// Always uses the normal dialog prefab and enables the cancel option passed to setData.
	/// </summary>
	public NormalDialog CreateCancelableDialog(int index, string _title, string _confirmButtonStr, string _infoStr, Action onConfirmAction = null, Action onCancel = null)
	{
		return CreateDialog(index, _title, _confirmButtonStr, _infoStr, true, onConfirmAction, onCancel);
	}

	/// <summary>
	/// Shared builder for both public overloads; the caller owns the returned dialog and may add
	/// more handlers to it.
	/// </summary>
	private NormalDialog CreateDialog(int index, string _title, string _confirmButtonStr, string _infoStr, bool canCancel, Action onConfirmAction, Action onCancel, bool isNormalType = true)
	{
		NormalDialog normalDialog = ((!isNormalType) ? UnityEngine.Object.Instantiate(m_noticePrefab) : UnityEngine.Object.Instantiate(m_dialogPrefeb));
		// Setting transform.parent keeps the world scale, so localScale is reset to one to match
		// this UI's scale.
		normalDialog.transform.parent = base.transform;
		normalDialog.transform.localScale = Vector3.one;
		normalDialog.setData(index, _title, _confirmButtonStr, _infoStr, -1f, canCancel);
		// Handlers are subscribed only when given, so null callbacks leave the dialog's events
		// empty.
		if (onConfirmAction != null)
		{
			normalDialog.OnConfirm += onConfirmAction;
		}
		if (onCancel != null)
		{
			normalDialog.OnCancel += onCancel;
		}
		return normalDialog;
	}

	/// <summary>
	/// Each call instantiates a new pop-up and overwrites m_eventPopUp, so only the latest one
	/// stays referenced here.
	/// </summary>
	public void CreateEventPopUp(Action webViewEvent, Action<bool> closeButtonEvent)
	{
		m_eventPopUp = UnityEngine.Object.Instantiate(m_eventPopUpPrefeb);
		m_eventPopUp.transform.parent = base.transform;
		m_eventPopUp.transform.localScale = Vector3.one;
		m_eventPopUp.transform.localPosition = Vector3.zero;
		// Passes the pop-up's own click area height back into it, so that height must already be
		// set on the prefab.
		m_eventPopUp.SetData(webViewEvent, m_eventPopUp.m_clickArea.height, closeButtonEvent);
	}

	/// <summary>
	/// Centred at this object's origin with unit scale; the reference is kept for
	/// SetCartoonCutsceneGauge and DestroyCartoonCutScene.
	/// </summary>
	public void CreateCartoonCutScene()
	{
		m_cartoonCutScene = UnityEngine.Object.Instantiate(m_cartoonCutScenePrefab);
		m_cartoonCutScene.transform.parent = base.transform;
		m_cartoonCutScene.transform.localScale = Vector3.one;
		m_cartoonCutScene.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Expects CreateCartoonCutScene to have run first, since it reads m_cartoonCutScene without a
	/// check.
	/// </summary>
	public void DestroyCartoonCutScene()
	{
		UnityEngine.Object.Destroy(m_cartoonCutScene.gameObject);
	}

	/// <summary>
	/// The null check relies on Unity's overloaded equality, so updates are skipped before creation
	/// and after the destroyed object is treated as null.
	/// </summary>
	public void SetCartoonCutsceneGauge(string stateInfo, float value)
	{
		if (m_cartoonCutScene != null)
		{
			m_cartoonCutScene.SetStateInformation(stateInfo, value);
		}
	}

	/// <summary>
	/// Independent of ChangeState: no state switches the title container, so the controller shows
	/// or hides it separately.
	/// </summary>
	public void ShowTitle(bool isShow)
	{
		m_titleContainer.SetActive(isShow);
	}
}
