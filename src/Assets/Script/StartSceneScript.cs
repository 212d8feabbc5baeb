/*
 * The start scene runs its boot sequence as a chain of nested IStartState objects that the
 * MonoBehaviour steps once per frame. The engine is initialised first. Review builds then go
 * straight to the touch screen. Other builds fetch notices with a five-second limit, then show
 * event pop-ups, plain notices and the daily notice board before the touch screen. Touching logs
 * in, which leads either to the next scene or to an error dialog that reloads the booting scene.
 * The states reach into the owner's private UI root, attach component and UI container, which
 * Awake fills before the first state starts. The Escape key can raise a quit confirmation at any
 * point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script.Service;
using Assets.Script.SocialPlatform;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script {
    public class StartSceneScript : MonoBehaviour, IVillageServerObserver {
        public string m_logoAudioID = null;

        public string m_loginAudioID = null;

        /// <summary>
        /// Must be assigned: Awake reads its EngineInitializerScript unconditionally, and
        /// EntryState drives that script's init coroutine.
        /// </summary>
        public GameObject m_engineInitializer = null;

        /// <summary>
        /// Holds the DataVersion component whose Version text WaitScreenTouchState puts on the
        /// start screen label.
        /// </summary>
        public GameObject m_dataVersion = null;

        /// <summary>
        /// Instantiated only when the scene has no AudioController yet.
        /// </summary>
        public AudioController m_audioControllerPrefab = null;

        /// <summary>
        /// Instantiated only when no UIVoiceManager exists, and the copy is then kept across scene
        /// loads.
        /// </summary>
        public UIVoiceManager m_voiceMgrPrefab;
        private GameObject m_uiRoot;
        private AttachComponent m_attachComponent;
        private EngineInitializerScript m_engineInitializerScript = null;
        private AudioController m_audioController = null;
        private UIContainerStartScene m_uiContainer = null;
        private UIVoiceManager m_voiceManager;
        /// <summary>
        /// The current boot state: Start sets it to EntryState, and Update swaps it whenever its
        /// Update returns false.
        /// </summary>
        private IStartState m_state;
        private AOSGameEndDialog m_quitDialog;

        /// <summary>
        /// Set by WaitScreenTouchState when login reports a name problem. NextSceneState reads it
        /// to route a newly named account to character select.
        /// </summary>
        public bool KnightageCreate { get; set; }

        /// <summary>
        /// Implementing IVillageServerObserver lets NextSceneState pass this script to ChangeLogic;
        /// the scene does nothing on this callback.
        /// </summary>
        public void OnEnterVillageConfirm(AuthorizeVillageConfirmPacket confirm, int villageId, bool showNotice) {
        }

        #region MONO_BHV_METHOD

        /// <summary>
        /// Awake runs before Start, so every field the states read is filled before
        /// EntryState.Start. The root is found by the name "UI Root_Start"; without it the next
        /// line throws.
        /// </summary>
        private void Awake() {
            this.m_uiRoot = GameObject.Find("UI Root_Start");
            this.m_attachComponent = this.m_uiRoot.GetComponentInChildren<AttachComponent>();
            this.m_engineInitializerScript =
                this.m_engineInitializer.GetComponent<EngineInitializerScript>();
            this.m_uiContainer = this.m_uiRoot.GetComponentInChildren<UIContainerStartScene>();
            this.CreateAudioController();
            this.CreateVoiceMgr();
        }

        /// <summary>
        /// Forwards the quit only when an engine instance exists, so quitting before engine init is
        /// harmless.
        /// </summary>
        private void OnApplicationQuit() {
            if (Engine.Engine.Instance != null) {
                Engine.Engine.Instance.ApplicationQuit();
            }
        }

        #endregion

        #region AUDIO

        /// <summary>
        /// Reuses any AudioController already present. Only a freshly made one gets its volumes
        /// from Options.
        /// </summary>
        public void CreateAudioController() {
            this.m_audioController =
                UnityEngine.Object.FindObjectOfType(typeof(AudioController)) as AudioController;
            if (this.m_audioController == null) {
                this.m_audioController = Instantiate(this.m_audioControllerPrefab) as AudioController;
                Util.SetBgmSoundVolume(this.m_audioController, Options.BgmSoundVolume);
                Util.SetEtcSoundVolume(this.m_audioController, Options.BgmSoundVolume);
                Util.SetSfxSoundVolume(this.m_audioController, Options.SfxSoundVolume);
            }
        }

        /// <summary>
        /// Same find-or-create pattern. DontDestroyOnLoad keeps the new manager alive, so later
        /// scenes find it instead of making another.
        /// </summary>
        private void CreateVoiceMgr() {
            this.m_voiceManager = UnityEngine.Object.FindObjectOfType(typeof(UIVoiceManager)) as UIVoiceManager;
            if (m_voiceManager == null) {
                this.m_voiceManager = Instantiate(m_voiceMgrPrefab) as UIVoiceManager;
                DontDestroyOnLoad(this.m_voiceManager.gameObject);
            }
        }

        #endregion

        private Webview OpenUrl(string url, int topYMargin) {
            Webview webview = new Webview();
            webview.Open(url, 0, topYMargin, 0, 0);
            return webview;
        }

        private void Start() {
            this.m_state = new EntryState();
            this.m_state.Start(this);
        }

        /// <summary>
        /// The asset manager is ticked before the state so state code sees this frame's loading
        /// progress. A finished state gets End, then GetNextState, then the successor's Start, all
        /// within the same frame.
        /// </summary>
        private void Update() {
            if (Engine.Engine.Instance != null) {
                Engine.Engine.Instance.AssetManager.Update(true);
            }

            // A false Update means the state is done; it is not an error signal.
            if (!this.m_state.Update(this)) {
                this.m_state.End(this);
                this.m_state = this.m_state.GetNextState();
                this.m_state.Start(this);
            }

            if (!this.IsPressBackButton()) {
                return;
            }

            // The quit confirmation is built only when PopList returns true. Otherwise the back
            // press is consumed by the dialog list.
            var isQuitDialog = DialogManager.PopList();
            if (isQuitDialog) {
                Engine.Engine.Instance.UIContainer.CreateDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.GameEndBtn),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.EndText),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.AskEndGame),
                    OnQuitConfirmByBackButton,
                    OnQuitCancelByBackButton);
            }
        }

        /// <summary>
        /// Unity reports the Android back button as KeyCode.Escape, so this covers both the
        /// keyboard and the device button.
        /// </summary>
        protected bool IsPressBackButton() {
            return Input.GetKeyDown(KeyCode.Escape);
        }

        private void CloseQuitDialog() {
            if (this.m_quitDialog != null) {
                Destroy(this.m_quitDialog.gameObject);
                this.m_quitDialog = null;
            }
        }

        private void OnQuitCancelByBackButton() {
            this.CloseQuitDialog();
        }

        /// <summary>
        /// The dialog is destroyed before Application.Quit so it does not linger if quitting is
        /// deferred, as it is in the editor.
        /// </summary>
        private void OnQuitConfirmByBackButton() {
            CloseQuitDialog();
            Application.Quit();
        }

        #region GAME_FLOW

        /// <summary>
        /// Shows the resource-loading screen and advances the engine init coroutine by hand, one
        /// MoveNext per frame. Values it yields are ignored, so each yield only defers to the next
        /// frame.
        /// </summary>
        private class EntryState : IStartState {
            private IEnumerator m_engineInitIterator;

            public void Start(StartSceneScript owner) {
                owner.m_uiContainer.SceneChange(UIContainer.SceneType.SceneResourceLoading);
                this.m_engineInitIterator =
                    owner.m_engineInitializerScript.InitEngineCoroutine(owner.m_uiContainer);
            }

            /// <summary>
            /// Marks that the engine came up through this start scene.
            /// </summary>
            public void End(StartSceneScript owner) {
                Engine.Engine.Instance.IsRegularStart = true;
            }

            public bool Update(StartSceneScript owner) {
                return this.m_engineInitIterator.MoveNext();
            }

            /// <summary>
            /// A review version status or the iOS review setting skips the notice server entirely
            /// and goes straight to the touch screen.
            /// </summary>
            public IStartState GetNextState() {
                if (UDW.Result.UdwData.VersionStatus.Review == Config.UdwData.versionStatus || Config.IOSReviewSetting) {
                    return new WaitScreenTouchState();
                }
                return new WaitNoticeState();
            }
        }

        /// <summary>
        /// Drives the notice download for at most WaitTime seconds. It finishes either when the
        /// download iterator runs out or when the time limit passes.
        /// </summary>
        private class WaitNoticeState : IStartState {
            private const float WaitTime = 5.0f;
            private Notice m_notice;
            private IEnumerator m_noticeIterator;
            private float m_elapsedTime;
            private bool m_timeOut;

            public void Start(StartSceneScript owner) {
                this.m_notice = new Notice();
                this.m_noticeIterator = this.m_notice.Connect(Config.UdwState == 0);
                this.m_elapsedTime = 0.0f;
            }

            public void End(StartSceneScript owner) {
            }

            public bool Update(StartSceneScript owner) {
                // Time is summed from deltaTime. At 60 fps the limit falls after about 300 frames,
                // and the check comes before MoveNext, so an unfinished download is cut off.
                this.m_elapsedTime += Time.deltaTime;
                if (this.m_elapsedTime > WaitTime) {
                    this.m_timeOut = true;
                    return false;
                }

                return this.m_noticeIterator.MoveNext();
            }

            /// <summary>
            /// A timeout or a non-empty error both fall back to the touch screen. Only a clean
            /// result goes on to the event pop-ups.
            /// </summary>
            public IStartState GetNextState() {
                if (this.m_timeOut) {
                    Debug.LogError("No response notice");
                    return new WaitScreenTouchState();
                }

                if (!string.IsNullOrEmpty(this.m_notice.GetError())) {
                    return new WaitScreenTouchState();
                }

                return new ShowEventPopupState(this.m_notice);
            }
        }

        /// <summary>
        /// Shows each event from the notice result in turn, skipping any whose URL the player chose
        /// not to see again. The don't-show history is loaded in the constructor and written back
        /// in End.
        /// </summary>
        private class ShowEventPopupState : IStartState {
            private readonly Notice m_notice;
            private int m_eventIndex;
            private bool m_isDone;
            private readonly Notice.InfoList m_eventList;
            /// <summary>
            /// Keyed by event URL; DoNotShow adds to it and IsDoNotShow tests it.
            /// </summary>
            private readonly DontShowEventHistory m_eventHistory;
            private StartSceneScript m_owner;
            Webview m_webView;

            public ShowEventPopupState(Notice notice) {
                this.m_notice = notice;
                this.m_eventList = this.m_notice.GetResult().Event;
                this.m_eventHistory = new DontShowEventHistory();
                this.m_eventHistory.LoadFromData(DontShowEventHistory.ShowEventHistoryDataPath);
            }

            public void Start(StartSceneScript owner) {
                this.m_owner = owner;
                this.OpenEvent();
            }

            /// <summary>
            /// An empty link yields null, so the pop-up receives no link action for that event.
            /// </summary>
            private Action GetClickLink() {
                if (string.IsNullOrEmpty(this.CurNotice.Link)) {
                    return null;
                }

                return this.OnClickLink;
            }

            /// <summary>
            /// Indexes the list directly. It is valid only while m_eventIndex &lt; Count, which
            /// OpenEvent checks before any use.
            /// </summary>
            private Notice.Info CurNotice {
                get {
                    var current = this.m_eventList.List[this.m_eventIndex];
                    return current;
                }
            }

            void OnClickLink() {
                Application.OpenURL(this.CurNotice.Link);
            }

            /// <summary>
            /// Moves the index forward past suppressed events. It stops on the first event to show,
            /// or at Count when none remain.
            /// </summary>
            private void ReviseValidIndex() {
                while (this.m_eventIndex < this.m_eventList.Count) {
                    var needShow = !this.m_eventHistory.IsDoNotShow(this.CurNotice.URL);
                    if (needShow) {
                        break;
                    }

                    ++this.m_eventIndex;
                }
            }

            /// <summary>
            /// The URL must be recorded before the index moves, because CurNotice reads the current
            /// index.
            /// </summary>
            private void OnClickCloseButton(bool doNotShow) {
                if (doNotShow) {
                    this.m_eventHistory.DoNotShow(this.CurNotice.URL);
                }

                ++this.m_eventIndex;
                this.OpenEvent();
            }

            /// <summary>
            /// Example with events A, B, C and B suppressed: Start shows A. Closing moves the index
            /// to 1, ReviseValidIndex skips to 2 and C is shown. Closing again reaches 3 and sets
            /// m_isDone.
            /// </summary>
            private void OpenEvent() {
                this.ReviseValidIndex();
                if (this.m_eventIndex >= this.m_eventList.Count) {
                    this.m_isDone = true;
                    return;
                }

                // The previous event's web view is closed before the next one is created, so only
                // one is open at a time.
                this.CloseWebView();
                this.m_webView = Util.CreateWebView(this.m_owner.m_uiRoot, this.CurNotice.URL, Vector2.zero, new Vector2(0.0f, 96.0f));
                this.m_owner.m_attachComponent.CreateEventPopUp(this.GetClickLink(), 96, this.OnClickCloseButton,
                    false, string.Empty);
            }

            private void CloseWebView() {
                if (this.m_webView == null) {
                    return;
                }

                this.m_webView.Close();
                this.m_webView = null;
            }

            /// <summary>
            /// End closes the last web view and pop-up, because OpenEvent returns without closing
            /// them once the list is exhausted. Saving here keeps every don't-show choice made
            /// during the run.
            /// </summary>
            public void End(StartSceneScript owner) {
                this.CloseWebView();
                owner.m_attachComponent.CloseEventPopUp();
                this.m_eventHistory.SaveData(DontShowEventHistory.ShowEventHistoryDataPath);
            }

            /// <summary>
            /// m_isDone is set inside a button callback, so the state change happens on the next
            /// frame's Update.
            /// </summary>
            public bool Update(StartSceneScript owner) {
                return !this.m_isDone;
            }

            public IStartState GetNextState() {
                return new ShowNoticeState(this.m_notice);
            }
        }

        /// <summary>
        /// Shows every notice from the result in order with no don't-show history. Each close
        /// advances the index until the list is exhausted.
        /// </summary>
        private class ShowNoticeState : IStartState {
            private readonly Notice m_notice;
            private int m_noticeIndex;
            private bool m_isDone;
            private readonly Notice.InfoList m_noticeList;
            Webview m_webView;
            private StartSceneScript m_owner;

            public ShowNoticeState(Notice notice) {
                this.m_notice = notice;
                this.m_noticeList = this.m_notice.GetResult().Notice;
            }

            public void Start(StartSceneScript owner) {
                this.m_owner = owner;
                this.OpenNotice();
            }

            private Action GetClickLink() {
                if (string.IsNullOrEmpty(this.CurNotice.Link)) {
                    return null;
                }

                return this.OnClickLink;
            }

            /// <summary>
            /// Valid only while m_noticeIndex &lt; Count, which OpenNotice checks first.
            /// </summary>
            private Notice.Info CurNotice {
                get {
                    var current = this.m_noticeList.List[this.m_noticeIndex];
                    return current;
                }
            }

            void OnClickLink() {
                Application.OpenURL(this.CurNotice.Link);
            }

            /// <summary>
            /// Unlike the event pop-up, this close callback carries no don't-show flag.
            /// </summary>
            private void OnClickCloseButton() {
                ++this.m_noticeIndex;
                this.OpenNotice();
            }

            /// <summary>
            /// With an empty list, Start marks the state done at once, and it ends on the first
            /// Update.
            /// </summary>
            private void OpenNotice() {
                if (this.m_noticeIndex >= this.m_noticeList.Count) {
                    this.m_isDone = true;
                    return;
                }

                this.CloseWebView();
                this.m_webView = Util.CreateWebView(this.m_owner.m_uiRoot, this.CurNotice.URL, new Vector2(0.0f, 90.0f), Vector2.zero);
                this.m_owner.m_attachComponent.CreateEventNoticePopUp(
                    UIStringDatas.GetStringData(UIStringDatas.StringData.MainNotice),
                    this.GetClickLink(), this.OnClickCloseButton);
            }

            private void CloseWebView() {
                if (this.m_webView == null) {
                    return;
                }

                this.m_webView.Close();
                this.m_webView = null;
            }

            public void End(StartSceneScript owner) {
                this.CloseWebView();
                owner.m_attachComponent.CloseEventNoticePopUp();
            }

            public bool Update(StartSceneScript owner) {
                return !this.m_isDone;
            }

            public IStartState GetNextState() {
                return new ShowNoticeBoardState();
            }
        }


        /// <summary>
        /// Shows the notice board web page at most once per calendar day that the player has not
        /// opted out of.
        /// </summary>
        private class ShowNoticeBoardState : IStartState {
            private bool m_isDone = false;
            private Webview m_webView;
            StartSceneScript m_owner;

            EventNoticeDialog m_eventNoticeDialog;
            public void Start(StartSceneScript owner) {
                this.m_owner = owner;

                string url = Assets.Script.Service.WebEvent.GetNotiBoardUrl();

                var date = LocalDataContainer.NotiBoardDontShowBootingDate;
                // Comparing only .Date ignores the time of day. An opt-out at 23:00 suppresses the
                // board for that day only, and it returns after midnight. An empty URL skips the
                // board altogether.
                if (url != string.Empty && date.Date != DateTime.Now.Date) {
                    m_webView = Util.CreateWebView(m_owner.m_uiRoot, url, Vector2.zero, new Vector2(0.0f, 90.0f));
                    this.m_owner.m_attachComponent.CreateEventPopUp(() => {
                        Util.DevLog("お知らせ");
                    }, 90, this.OnClickCloseButton, false, string.Empty);
                } else {
                    // Calling End here only marks the state done. The owner's Update still calls
                    // End again on the next frame, and the null check in CloseWebView makes the
                    // second call harmless.
                    End(m_owner);
                }
            }

            private void CloseWebView() {
                if (this.m_webView == null) {
                    return;
                }

                this.m_webView.Close();
                this.m_webView = null;
            }

            /// <summary>
            /// An opt-out stores today's date and saves local data at once, so it survives a
            /// restart.
            /// </summary>
            private void OnClickCloseButton(bool dontShow) {
                if (dontShow) {
                    LocalDataContainer.NotiBoardDontShowBootingDate = DateTime.Now.Date;
                    LocalDataContainer.SaveData();
                }

                this.CloseWebView();
                End(m_owner);
            }

            private void OnClickBackButton() {
                if (m_webView == null) {
                    return;
                }

                this.m_webView.Back();
            }

            /// <summary>
            /// End can run twice per board: from Start or the close button, then from the owner's
            /// Update. Setting m_isDone is what lets Update report completion.
            /// </summary>
            public void End(StartSceneScript owner) {
                this.CloseWebView();
                owner.m_attachComponent.CloseEventPopUp();
                this.m_isDone = true;
            }

            public bool Update(StartSceneScript owner) {
                return !this.m_isDone;
            }

            public IStartState GetNextState() {
                return new WaitScreenTouchState();
            }
        }

        /// <summary>
        /// Waits for a screen touch, or for a name from the account-creation dialog, then connects
        /// to the game server. It stays in Wait until a server callback sets LoginConfirmed or
        /// Restart.
        /// </summary>
        private class WaitScreenTouchState : IStartState {
            private enum ProgressType {
                Wait,
                LoginConfirmed,
                Restart,
            }

            private StartSceneScript m_owner;
            private StartScene m_startScene;
            private string m_restartMsg;
            private ProgressType m_progressType;

            /// <summary>
            /// The start screen is switched in and its events are hooked up before ShowTouch, so a
            /// touch cannot arrive unhandled.
            /// </summary>
            public void Start(StartSceneScript owner) {
                SingletonMonoBehaviour<AnalyticsSingleton>.Instance.UpdateIsPushNotification();

                this.m_owner = owner;
                owner.m_uiContainer.SceneChange(UIContainer.SceneType.SceneStart);
                this.m_startScene = owner.m_uiContainer.GetComponentInChildren<StartScene>();
                this.m_startScene.OnTouchScreen += this.TouchScreen;
                this.m_startScene.OnPushCreateKnightageConfirmButton = this.PushCreateKnightageConfirmButton;
                DataVersion data = owner.m_dataVersion.GetComponent<DataVersion>();
                this.m_startScene.SetVersionLabel(data.Version);
                this.m_startScene.ShowTouch();
            }

            /// <summary>
            /// Same connection as TouchScreen, but it sends the name typed into the
            /// account-creation dialog.
            /// </summary>
            private void PushCreateKnightageConfirmButton(string knightageName) {
                Engine.Engine.Instance.UIRoot = this.m_owner.m_uiRoot;
                Engine.Engine.Instance.UserName = knightageName;
                Engine.Engine.Instance.SetConnectServerType(true);
                Engine.Engine.Instance.ConnectToGameServer(OnConnectToGameServerWithNewUserNameConfirmed,
                    OnLoginConfirm);
            }

            /// <summary>
            /// Connects with an empty user name, which logs in an existing account.
            /// </summary>
            private void TouchScreen() {
                Engine.Engine.Instance.UIRoot = this.m_owner.m_uiRoot;
                Engine.Engine.Instance.UserName = string.Empty;
                Engine.Engine.Instance.SetConnectServerType(true);
                Engine.Engine.Instance.ConnectToGameServer(OnConnectToGameServerConfirmed, OnLoginConfirm);
            }

            /// <summary>
            /// Logs a registration, then falls through to the ordinary login path, so a new account
            /// also logs a login.
            /// </summary>
            private void OnConnectToGameServerWithNewUserNameConfirmed() {
                // The account is made: its name's dialog closes.
                Destroy(this.m_startScene.GetComponentInChildren<KnightageCreateDialog>().gameObject);
                SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventWithType(LogEventType.registration);
                this.OnConnectToGameServerConfirmed();
            }

            private void OnConnectToGameServerConfirmed() {
                SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventWithType(LogEventType.login);
                this.m_progressType = ProgressType.LoginConfirmed;
            }

            /// <summary>
            /// Success does nothing here; progress comes from the connect callback. Name errors
            /// keep the state in Wait and reopen the name dialog, so the player can retry through
            /// PushCreateKnightageConfirmButton.
            /// </summary>
            private void OnLoginConfirm(LoginConfirmPacket.ResultType result) {
                switch (result) {
                    case LoginConfirmPacket.ResultType.Success:
                        break;
                    case LoginConfirmPacket.ResultType.NameDuplicated:
                    case LoginConfirmPacket.ResultType.NameTooShort:
                    case LoginConfirmPacket.ResultType.unusableName:
                    case LoginConfirmPacket.ResultType.NameTooLong:
                    case LoginConfirmPacket.ResultType.NameHasInvalidRune:
                        m_owner.KnightageCreate = true;
                        this.m_startScene.CreateKnightageCreateDialog();
                        break;
                    // An unauthorised or unregistered platform account is logged out before the
                    // restart message, so the next boot signs in again.
                    case LoginConfirmPacket.ResultType.PlatformUnauthorized:
                    case LoginConfirmPacket.ResultType.UnregisteredUser:
                        var platform = SocialPlatform.SocialPlatform.Instance;
                        platform.LogOut(platform.GetPlatformId());
                        this.SetMessageAndRestart(result);
                        break;
                    default:
                        this.SetMessageAndRestart(result);
                        break;
                }
            }

            /// <summary>
            /// The result code is narrowed to a byte to look up the error text.
            /// </summary>
            private void SetMessageAndRestart(LoginConfirmPacket.ResultType result) {
                this.m_progressType = ProgressType.Restart;
                this.m_restartMsg = ErrorTable.Get((byte) result);
            }

            public void End(StartSceneScript owner) {
            }

            /// <summary>
            /// Keeps returning true until a callback leaves Wait.
            /// </summary>
            public bool Update(StartSceneScript owner) {
                return this.m_progressType == ProgressType.Wait;
            }

            /// <summary>
            /// Only LoginConfirmed or Restart can reach here, because Update returns false only
            /// outside Wait. The default branch just rebuilds this state.
            /// </summary>
            public IStartState GetNextState() {
                var state = this.m_progressType;
                switch (state) {
                    case ProgressType.LoginConfirmed:
                        return new NextSceneState(this.m_owner);
                    case ProgressType.Restart:
                        return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.Error), this.m_restartMsg);
                    default:
                        Debug.LogError("Can not reach here.");
                        return new WaitScreenTouchState();
                }
            }
        }

        /// <summary>
        /// Shows an error dialog and waits for the player to confirm it. Leaving the state reloads
        /// the booting scene.
        /// </summary>
        private class MessageAndRestart : IStartState {
            private readonly string m_title;
            private readonly string m_msg;
            private bool m_confirm;

            public MessageAndRestart(string title, string msg) {
                this.m_title = title;
                this.m_msg = msg;
            }

            public void Start(StartSceneScript owner) {
                owner.m_attachComponent.CreateNoticeDialog(0, this.m_title, SystemMessage.Get(SystemMessage.Key.Confirm),
                    this.m_msg, this.OnConfirm);
            }

            private void OnConfirm() {
                this.m_confirm = true;
            }

            public void End(StartSceneScript owner) {
            }

            public bool Update(StartSceneScript owner) {
                return !this.m_confirm;
            }

            /// <summary>
            /// The booting scene is loaded here, and LoopState idles while it replaces this one.
            /// </summary>
            public IStartState GetNextState() {
                AssetBundleUtil.LoadBootingScene();
                return new LoopState();
            }
        }

        /// <summary>
        /// Leaves the start scene after a successful login. It goes to character select when a name
        /// was just created or no player info exists; otherwise it selects the player's class and
        /// enters the campfire map.
        /// </summary>
        private class NextSceneState : IStartState {
            private readonly StartSceneScript m_owner;

            public NextSceneState(StartSceneScript owner) {
                this.m_owner = owner;
            }

            /// <summary>
            /// The frame-rate option is applied before either scene load.
            /// </summary>
            public void Start(StartSceneScript owner) {
                Options.ApplyFrameRate(true);
                if (owner.KnightageCreate || Engine.Engine.Instance.PlayerInfo == null) {
                    Engine.Engine.Instance.LoadLevelAfterLoading("Character_Select_Stage");
                } else {
                    // Switches the village connection to the camp state, with this scene as
                    // observer, before asking the server to select the player's class.
                    Engine.Engine.Instance.VillageServerConnector.ChangeLogic(owner, VillageUserState.CAMP);
                    PacketBoomerangForGameServer<SelectCreatureRequestPacket, SelectCreatureConfirmPacket> boomerang =
                        new PacketBoomerangForGameServer<SelectCreatureRequestPacket, SelectCreatureConfirmPacket>(
                            new SelectCreatureRequestPacket(
                                new ClassID(Engine.Engine.Instance.PlayerInfo.ClassID)),

                            UIStringDatas.GetStringData(
                                UIStringDatas.StringData.GameServerConnectingFailed),
                            UIStringDatas.GetStringData(
                                UIStringDatas.StringData.CharacterServerNotResponse),
                            UIStringDatas.GetStringData(
                                UIStringDatas.StringData.CharacterSelectDenine));

                    owner.StartCoroutine(
                        boomerang.Go(owner, this.OnSelectCreatureReceived, true));
                }
            }

            /// <summary>
            /// The engine takes in the selected creature before the campfire map starts loading.
            /// </summary>
            private void OnSelectCreatureReceived(SelectCreatureConfirmPacket packet) {
                Engine.Engine.Instance.OnSelectCreatureReceived(packet);
                Engine.Engine.Instance.LoadPeaceLevel("Campfire_Map_R", true);
            }

            public void End(StartSceneScript owner) {
            }

            /// <summary>
            /// Never returns false, so this state stays current for as long as this script runs.
            /// </summary>
            public bool Update(StartSceneScript owner) {
                return true;
            }

            public IStartState GetNextState() {
                return new LoopState();
            }
        }

        /// <summary>
        /// A terminal idle state: its Update never returns false, so GetNextState is not called in
        /// practice.
        /// </summary>
        private class LoopState : IStartState {
            public void Start(StartSceneScript owner) {
            }

            public void End(StartSceneScript owner) {
            }

            public bool Update(StartSceneScript owner) {
                return true;
            }

            public IStartState GetNextState() {
                return new LoopState();
            }
        }

        /// <summary>
        /// Contract used by StartSceneScript.Update. Start runs once, then Update runs every frame
        /// until it returns false, then End runs, then GetNextState gives the successor. End comes
        /// before GetNextState, so work done in End, such as saving history, happens before the
        /// next state is built.
        /// </summary>
        private interface IStartState {
            void Start(StartSceneScript owner);
            void End(StartSceneScript owner);
            bool Update(StartSceneScript owner);
            IStartState GetNextState();
        }

        #endregion
    }
}
