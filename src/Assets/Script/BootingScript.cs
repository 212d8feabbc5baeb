/*
 * Runs the boot scene as a state machine. Start loads system messages, clears leftover audio,
 * asset bundles and the engine, plays an intro movie once per process, and then starts EntryState.
 * Each Update asks the current IBootingState whether to keep running; when it returns false, the
 * script calls End, GetNextState and Start on the next state, in that order. The main path loads
 * options, waits for the logo, connects through UDW, loads the manifest, sets up install areas,
 * checks and downloads patches, logs in, handles terms, and loads the start scene, after which
 * LoopState idles. Failures go to MessageAndRestart, which reloads the boot scene.
 */
using Assets.Script.Engine;
using Assets.Script.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Script
{
    public class BootingScript : MonoBehaviour
    {
        /// <summary>
        /// Found under m_uiRoot in Start. Every state reads it through its owner for dialogs,
        /// progress text and screen changes, so it must be set before the first state starts.
        /// </summary>
        private BootingSceneUI m_ui;

        public GameObject m_uiRoot;

        /// <summary>
        /// The running step of the boot flow. It is null only before Start runs, and Update does
        /// nothing while it is null.
        /// </summary>
        private IBootingState m_state;

        /// <summary>
        /// Handed to SystemMessage.Load once, then set to null, so the script no longer holds the
        /// asset after loading.
        /// </summary>
        public TextAsset m_systemMessageTable;

        /// <summary>
        /// Install area list passed to InstallState.Init by CheckFirstInstallState.OnInstallAllYes.
        /// </summary>
        public int[] m_installAllYes_Areas;
        /// <summary>
        /// Install area list passed to InstallState.Init on first setup, because
        /// CheckFirstInstallState.Start calls OnInstallAllNo in that case.
        /// </summary>
        public int[] m_installAllNo_Areas;

        public AudioController m_audioControllerPrefab;
        /// <summary>
        /// Either the AudioController already in the scene or a new one made from
        /// m_audioControllerPrefab; see CreateAudioController.
        /// </summary>
        private AudioController m_audioController;

        /// <summary>
        /// Music ID played by AudioController.PlayMusic once the audio controller exists at the end
        /// of Start.
        /// </summary>
        public string m_loginAudioID;

        /// <summary>
        /// Back-key action while the patch confirmation dialog is open. CheckDownloadState adds its
        /// confirm handler and the dialog's Close to it, and Update runs it once on Escape and then
        /// clears it.
        /// </summary>
        private Action m_cbPatch;

        /// <summary>
        /// Static, so it survives the SceneBooting reloads done by MessageAndRestart and
        /// RestartState; the intro movie is attempted only on the first Start in the process.
        /// </summary>
        private static bool m_googleLogoPlayed = false;

        /// <summary>
        /// The order matters: messages are loaded first because later steps and states call
        /// SystemMessage.Get. Old audio and engine state are cleared before the first state starts,
        /// and the audio controller is created after EntryState.Start has loaded Options, which
        /// supplies the volumes.
        /// </summary>
        private void Start()
        {
            // message∑Á
            SystemMessage.Load(m_systemMessageTable);
            // Releases the table reference after SystemMessage.Load has read it.
            m_systemMessageTable = null;

            // Runs on every entry to the boot scene, including reloads after an error, so each
            // boot attempt starts without leftover sound objects or engine state.
            ClearForStart();

            name = "BootingScript";

            AnalyticsSingleton.TryCreate();

            Debug.LogFormat("execute version : {0}", ExecuteVersion.GetVersionString());
            AndroidKeyboardManager.Install();

            // Sets the keyboard options after AndroidKeyboardManager.Install.
            AndroidKeyboard.AdditionalOptions.fullScreen = false;
            AndroidKeyboard.AdditionalOptions.noSuggestions = false;

            // Searches child objects, so BootingSceneUI can sit anywhere under m_uiRoot.
            m_ui = m_uiRoot.GetComponentInChildren<BootingSceneUI>();

            // Stops the screen from dimming during long downloads and extraction.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            
            if (!m_googleLogoPlayed)
            {
                // The return value only decides which log line is written. m_googleLogoPlayed is
                // set either way, so a failed attempt is not retried on a later reload.
                var canPlayMovie = Handheld.PlayFullScreenMovie("google.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
                if (canPlayMovie)
                {
                    Util.DevLog("Play google.mp4 success.");
                }
                else
                {
                    Util.DevLog("Play google.mp4 fail.");
                }
                m_googleLogoPlayed = true;
            }
            

            // EntryState.Update returns false, so on the first Update the machine moves straight
            // on to WaitLogoState.
            m_state = new EntryState();
            m_state.Start(this);

            CreateAudioController();
            // Called after CreateAudioController so that a controller exists, whether it was found
            // or newly made.
            AudioController.PlayMusic(m_loginAudioID);
        }

        /// <summary>
        /// Reuses any AudioController already present, for example one kept from an earlier scene,
        /// and makes one from the prefab only when none exists. Volumes from Options are applied
        /// only to a newly made controller, so an existing one keeps its current levels.
        /// </summary>
        public void CreateAudioController()
        {
            m_audioController = FindObjectOfType<AudioController>();
            if (m_audioController == null)
            {
                m_audioController = Instantiate(m_audioControllerPrefab);

                Util.SetBgmSoundVolume(m_audioController, Options.BgmSoundVolume);
                Util.SetEtcSoundVolume(m_audioController, Options.BgmSoundVolume);
                Util.SetSfxSoundVolume(m_audioController, Options.SfxSoundVolume);
            }
        }

        /// <summary>
        /// The message must parse as a boolean, "true" or "false" in any case, or bool.Parse throws
        /// FormatException. True stores Granted in the static WaitPermissionState.innerState, and
        /// false resets it to None.
        /// </summary>
        public void OnResponsePermission(string msg)
        {
            bool grant = bool.Parse(msg);
            WaitPermissionState.innerState = grant ? WaitPermissionState.InnerState.Granted : WaitPermissionState.InnerState.None;
        }

        /// <summary>
        /// The engine may be absent, for example after DownloadPatchState's Cleanup has set the
        /// instance to null, so the call is guarded.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (Engine.Engine.Instance != null)
            {
                Engine.Engine.Instance.ApplicationQuit();
            }
        }

        /// <summary>
        /// Destroys every AudioObject in the scene, flushes the asset heap, clears the engine
        /// initializer, and then calls Engine.ReCreate. Because this runs before any state starts,
        /// each boot attempt gets a fresh engine.
        /// </summary>
        private static void ClearForStart()
        {
            var sounds = FindObjectsOfType<AudioObject>();
            for (int i = 0; i < sounds.Length; ++i)
            {
                Destroy(sounds[i].gameObject);
            }

            AssetBundleUtil.FlushAssetsHeap();
            EngineInitializerScript.ClearAll();
            Engine.Engine.ReCreate();
        }

        /// <summary>
        /// Used by DownloadPatchState before patching. Unlike ClearForStart, it destroys the engine
        /// and leaves Engine.Instance null instead of recreating it, and it also clears the
        /// AssetBundleManager core before new bundles are patched in.
        /// </summary>
        private static void Cleanup()
        {
            EngineInitializerScript.ClearAll();
            if (Engine.Engine.Instance != null)
            {
                Engine.Engine.Instance.Destroy();
                Engine.Engine.Instance = null;
            }
            AssetBundleUtil.FlushAssetsHeap();
            AssetBundleManager.ClearCore();
        }

        /// <summary>
        /// A state change happens inside one Update call: the old state's End runs, then
        /// GetNextState, then the new state's Start. The new state's Update first runs on the next
        /// frame. States that finish at once, such as EntryState and LoginState, therefore each
        /// take one frame.
        /// </summary>
        private void Update()
        {
            if (m_state == null)
            {
                return;
            }

            // End runs before GetNextState, so flags set in End, such as InitUdwState's timeout
            // for code "-1", already affect which state comes next.
            if (!m_state.Update(this))
            {
                m_state.End(this);
                m_state = m_state.GetNextState();
                m_state.Start(this);
            }

            // The back key is checked after the state update, so a state change and a dialog can
            // both happen in the same frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // While the patch prompt is open, Escape acts as its confirm button. It sets
                // CheckDownloadState to Done and closes the dialog, then returns without opening
                // the quit dialog.
                if (m_cbPatch != null)
                {
                    m_cbPatch();
                    // Cleared after the call so that a second Escape cannot run the patch confirm
                    // again.
                    m_cbPatch = null;
                    return;
                }

                // The quit dialog opens only when DialogManager.PopList returns true; a false
                // result leaves the screen unchanged.
                var isUIButtonEnable = DialogManager.PopList();

                if (isUIButtonEnable)
                {
                    m_quitDialog = m_ui.CreateDialog(
                        0,
                        SystemMessage.Get(SystemMessage.Key.Notice),
                        SystemMessage.Get(SystemMessage.Key.Quit),
                        SystemMessage.Get(SystemMessage.Key.BootingDialog_QuitDialogMessage),
                        OnQuitConfirmByBackButton,
                        true);

                    // The cancel path is tied to the dialog's OnDispose, so closing the dialog in
                    // any way reports OnQuitDialogClosed to the current state.
                    m_quitDialog.OnDispose += OnQuitCancelByBackButton;
                    m_quitDialog.CancelButton.gameObject.SetActive(true);

                    // Lets the current state react. TermAgreeState closes its web views here and
                    // recreates them in OnQuitDialogClosed.
                    m_state.OnQuitDialogDisplayed();
                }
            }
        }

        /// <summary>
        /// The open quit dialog, or null when none is shown. CloseQuitDialog uses it to destroy the
        /// dialog.
        /// </summary>
        private NormalDialog m_quitDialog;

        /// <summary>
        /// The null check makes repeated calls do nothing once the dialog has been destroyed and
        /// the field reset.
        /// </summary>
        private void CloseQuitDialog()
        {
            if (m_quitDialog != null)
            {
                Destroy(m_quitDialog.gameObject);
                m_quitDialog = null;
            }
        }

        private void OnQuitCancelByBackButton()
        {
            CloseQuitDialog();
            m_state.OnQuitDialogClosed();
        }

        /// <summary>
        /// Closes the dialog before Application.Quit.
        /// </summary>
        private void OnQuitConfirmByBackButton()
        {
            CloseQuitDialog();
            Application.Quit();
        }

        /// <summary>
        /// The contract that BootingScript.Update drives. Start runs once when the state is
        /// entered. Update returns true while the state should keep running. After the first false,
        /// End and then GetNextState are called once each. The two quit-dialog hooks are called
        /// around the back-key quit prompt.
        /// </summary>
        private interface IBootingState
        {
            void Start(BootingScript owner);
            void End(BootingScript owner);

            bool Update(BootingScript owner);

            IBootingState GetNextState();

            void OnQuitDialogDisplayed();

            void OnQuitDialogClosed();
        }

        /// <summary>
        /// Downloads the patch list found by CheckDownloadState while a cutscene with a gauge is
        /// shown. On success it goes to LoginState; a null operation or an error goes to
        /// MessageAndRestart with the matching message.
        /// </summary>
        private class DownloadPatchState : IBootingState
        {
            private readonly string[] m_downloadAssetBundles;
            /// <summary>
            /// Total size to download, passed to PatchAssetBundles with the bundle names.
            /// </summary>
            private readonly long m_needDownloadBytes;
            private AssetBundlePatchOperation m_patchOperation;
            
            private WwwQueryForBooting m_query;

            /// <summary>
            /// Makes End return early and makes Update and GetNextState go to RestartState. Nothing
            /// in this class sets it to true.
            /// </summary>
            private bool m_requireRestart;

            public DownloadPatchState(string[] downloadAssetBundles, long needDownloadBytes)
            {
                m_downloadAssetBundles = downloadAssetBundles;
                m_needDownloadBytes = needDownloadBytes;
            }

            public void Start(BootingScript owner)
            {
                // Tears down the engine and the asset bundle core before patching starts, so the
                // patch runs with no bundles loaded from the old core.
                Cleanup();

                // QuitOrRestart is the cancel action for the query's dialogs, so cancelling a
                // download prompt closes the application.
                m_query = new WwwQueryForBooting(owner.m_ui, QuitOrRestart);
                m_patchOperation = AssetBundleManager.PatchAssetBundles(m_downloadAssetBundles, m_needDownloadBytes, m_query);
                owner.m_ui.CreateCartoonCutScene();
                owner.m_ui.ShowTitle(false);
            }

            private void QuitOrRestart()
            {
                Application.Quit();
            }

            /// <summary>
            /// Mirrors the checks in GetNextState, in the same order, so the final progress text
            /// matches the state chosen next. Only the success branch removes the cutscene and
            /// shows the title again.
            /// </summary>
            public void End(BootingScript owner)
            {
                if (m_requireRestart)
                {
                    return;
                }

                if (m_patchOperation == null)
                {
                    //no response
                    Debug.LogError("m_patchOperation == null");
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchNoResponse), 1f);
                }
                else if (!string.IsNullOrEmpty(m_patchOperation.Error))
                {
                    //done error
                    string test = BootingProgressMessages.GetPatchError(m_patchOperation.ErrorCode, m_patchOperation.CurrentName);
                    owner.m_ui.ProgressUpdate(test, 1f);
                }
                else
                {
                    //done
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchDone), 1f);
                    owner.m_ui.DestroyCartoonCutScene();
                    owner.m_ui.ShowTitle(true);
                }
            }

            /// <summary>
            /// Stops on a null operation or any error. Otherwise it refreshes the gauge each frame
            /// and keeps running until the operation reports IsDone.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                if (m_requireRestart)
                {
                    return false;
                }

                if (m_patchOperation == null)
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(m_patchOperation.Error))
                {
                    return false;
                }

                // Once every file has downloaded, the gauge switches to extraction and shows how
                // many are left. For example, with TotalCount 10 and CompleteExtractCount 4, the
                // message is formatted with 6.
                if (m_patchOperation.TotalCount == m_patchOperation.CompleteDownloadCount)
                {
                    var extractCount = m_patchOperation.TotalCount - m_patchOperation.CompleteExtractCount;
                    var msg = string.Format(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchExtract), extractCount);
                    owner.m_ui.SetCartoonCutsceneGauge(msg, m_patchOperation.Progress);
                }
                else
                {
                    // Still downloading: shows downloaded and needed sizes, formatted by
                    // AssetBundleUtil.GetBytesString.
                    var msg = string.Format(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchDownload), AssetBundleUtil.GetBytesString(m_patchOperation.DownloadedBytes), AssetBundleUtil.GetBytesString(m_patchOperation.NeedDownloadBytes));
                    owner.m_ui.SetCartoonCutsceneGauge(msg, m_patchOperation.Progress);
                }

                return !m_patchOperation.IsDone();
            }

            /// <summary>
            /// The checks follow the same order as End: restart, then no response, then the
            /// operation's error, then success into LoginState.
            /// </summary>
            public IBootingState GetNextState()
            {
                if (m_requireRestart)
                {
                    return new RestartState();
                }

                if (m_patchOperation == null)
                {
                    //no response
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_PatchCheckNoResponse));
                }

                if (!string.IsNullOrEmpty(m_patchOperation.Error))
                {
                    string test = BootingProgressMessages.GetPatchError(m_patchOperation.ErrorCode, m_patchOperation.CurrentName);
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), test);
                }

                return new LoginState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Download query for the boot scene. It passes null for the first two base arguments and
        /// forwards the cancel action and optional title and message callbacks. Cancelable dialogs
        /// are built by BootingSceneUI instead of the base class.
        /// </summary>
        private class WwwQueryForBooting : WwwQueryForInGame
        {
            private readonly BootingSceneUI m_ui;

            public WwwQueryForBooting(BootingSceneUI ui, Action onCancel, Func<BootingDownloadQuery, string> getQueryTitle = null, Func<BootingDownloadQuery, string, string> getQueryMessage = null)
                : base(null, null, onCancel, getQueryTitle, getQueryMessage)
            {
                m_ui = ui;
            }

            /// <summary>
            /// Every cancelable prompt the download code asks for is created by
            /// BootingSceneUI.CreateCancelableDialog, with its arguments passed through unchanged.
            /// </summary>
            protected override NormalDialog CreateCancelableDialog(int index, string _title, string _confirmButtonStr, string _infoStr, Action onConfirmAction = null, Action onCancel = null)
            {
                return m_ui.CreateCancelableDialog(index, _title, _confirmButtonStr, _infoStr, onConfirmAction, onCancel);
            }
        }

        /// <summary>
        /// Sets up install areas before the patch check. On first setup it initializes InstallState
        /// with m_installAllNo_Areas; otherwise it loads the saved state from file. Both paths
        /// finish inside Start, so the state lasts one frame.
        /// </summary>
        private class CheckFirstInstallState : IBootingState
        {
            /// <summary>
            /// Stored in Start so the install handlers can read the owner's area lists.
            /// </summary>
            private BootingScript m_owner;
            private bool m_isDone;

            public void Start(BootingScript owner)
            {
                m_owner = owner;

                if (InstallState.IsFirstSetup())
                {
                    OnInstallAllNo();
                }
                else
                {
                    InstallState.LoadFromFile();
                    m_isDone = true;
                }
            }

            public void End(BootingScript owner)
            {

            }

            /// <summary>
            /// Returns false once m_isDone is set. Both paths in Start set it, so the first Update
            /// ends the state.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                if (m_isDone)
                {
                    return false;
                }
                return true;
            }

            private void OnInstallAllYes()
            {
                InstallState.Init(m_owner.m_installAllYes_Areas);
                m_isDone = true;
            }

            private void OnInstallAllNo()
            {
                InstallState.Init(m_owner.m_installAllNo_Areas);
                m_isDone = true;
            }

            public IBootingState GetNextState()
            {
                return new CheckDownloadState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Shows a single-button dialog with the given title and message. After the player
        /// confirms, it reloads the SceneBooting scene, which makes BootingScript.Start run again
        /// and begin a fresh boot attempt.
        /// </summary>
        private class MessageAndRestart : IBootingState
        {
            private readonly string m_title;
            private readonly string m_msg;
            /// <summary>
            /// Set by the dialog's confirm callback. Update keeps the state running until then.
            /// </summary>
            private bool m_confirm;

            public MessageAndRestart(string title, string msg)
            {
                m_title = title;
                m_msg = msg;
            }

            public void Start(BootingScript owner)
            {
                // The last argument is false here, while the quit and market dialogs pass true.
                owner.m_ui.CreateDialog(
                    0,
                    m_title,
                    SystemMessage.Get(SystemMessage.Key.Confirm),
                    m_msg,
                    OnConfirm,
                    false);
            }

            private void OnConfirm()
            {
                m_confirm = true;
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                return m_confirm == false;
            }

            /// <summary>
            /// Loading the scene happens here, after End. LoopState keeps the machine idle for any
            /// frames that remain before the reload takes effect.
            /// </summary>
            public IBootingState GetNextState()
            {
                SceneManager.LoadScene("SceneBooting");
                return new LoopState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }


        /// <summary>
        /// Reloads the boot scene without a dialog. Update returns false, so the reload starts on
        /// the first frame after entry.
        /// </summary>
        private class RestartState : IBootingState
        {
            public void Start(BootingScript owner)
            {
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                return false;
            }

            public IBootingState GetNextState()
            {
                SceneManager.LoadScene("SceneBooting");
                return new LoopState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Loads Options, Config and local data first, so that later states and
        /// CreateAudioController can read them. Update returns false at once.
        /// </summary>
        private class EntryState : IBootingState
        {
            public void Start(BootingScript owner)
            {
                // Runs before Config and local data load.
                Options.LoadFromData(true);
                Config.LoadFromData();
                LocalDataContainer.LoadFormData();
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                return false;
            }

            public IBootingState GetNextState()
            {
                return new WaitLogoState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Holds the permission result in the static innerState, which OnResponsePermission writes.
        /// Update returns false on the first frame, so the flow moves on to InitUdwState in the
        /// next frame.
        /// </summary>
        private class WaitPermissionState : IBootingState
        {
            public enum InnerState
            {
                None,
                WaitEvent,
                Granted,
            }
            /// <summary>
            /// Static, so the value written by OnResponsePermission is kept without a reference to
            /// any state object.
            /// </summary>
            public static InnerState innerState = InnerState.None;

            public bool CanExit
            {
                get { return true; }
            }

            public void Start(BootingScript owner)
            {
            }

            public void End(BootingScript owner)
            {

            }

            public bool Update(BootingScript owner)
            {
                return false;
            }

            public IBootingState GetNextState()
            {
                return new InitUdwState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Waits for the logo scene's OnEnd event and then switches the UI to the progress bar on
        /// exit.
        /// </summary>
        private class WaitLogoState : IBootingState
        {
            private BootingScript m_owner;
            /// <summary>
            /// Set by the logo's OnEnd event.
            /// </summary>
            private bool m_toNextState;
            /// <summary>
            /// Optional extra delay in seconds after the logo ends. It starts at zero and nothing
            /// in this class changes it, so the first Update after OnEnd returns false.
            /// </summary>
            private float m_waitNextStateTime;

            public void Start(BootingScript owner)
            {
                m_owner = owner;
                // The handler is removed again in End; without that, the logo scene would keep a
                // reference to this finished state.
                owner.m_ui.m_logoScene.OnEnd += OnLogoEnd;
            }

            private void OnLogoEnd()
            {
                m_toNextState = true;
            }

            public void End(BootingScript owner)
            {
                m_owner.m_ui.m_logoScene.OnEnd -= OnLogoEnd;
                owner.m_ui.ChangeState(BootingSceneUI.State.ProgressBar);
            }

            /// <summary>
            /// Keeps running until the logo has ended, then counts m_waitNextStateTime down by
            /// frame time. For example, a value of 0.5 at 60 frames per second would last about 30
            /// more frames.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                if (m_toNextState == false)
                {
                    return true;
                }
                if (m_waitNextStateTime <= 0f)
                {
                    return false;
                }
                m_waitNextStateTime -= Time.deltaTime;
                return m_waitNextStateTime > 0f;
            }

            public IBootingState GetNextState()
            {
                return new WaitPermissionState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Chooses the terms path without waiting. If terms are already agreed it skips to loading
        /// the start scene; otherwise WaitTermState fetches them.
        /// </summary>
        private class CheckTermState : IBootingState
        {
            public void Start(BootingScript owner)
            {

            }

            public void End(BootingScript owner)
            {

            }

            public bool Update(BootingScript owner)
            {
                return false;
            }

            public IBootingState GetNextState()
            {
                if (Options.AgreeTerm)
                {
                    return new LoadStartSceneAssetState();
                }
                else
                {
                    return new WaitTermState();
                }
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Runs the UDW.Connect enumerator one step per frame with a 20-second limit, then routes
        /// on the result code. "0" loads the manifest, "1" shows a server notice, "2" sends the
        /// player to a store link, and "-1" or any other code shows a restart dialog.
        /// </summary>
        private class InitUdwState : IBootingState
        {
            /// <summary>
            /// Seconds of frame time allowed before the connection counts as timed out.
            /// </summary>
            private const float WaitTime = 20f;

            /// <summary>
            /// The enumerator from UDW.Connect. It is stepped by hand in Update instead of running
            /// as a coroutine.
            /// </summary>
            private System.Collections.IEnumerator m_udwIterator;
            private UDW m_udw;
            private float m_elapsedTime;
            private bool m_timeOut;

            public void Start(BootingScript owner)
            {
                m_udw = new UDW();
                // Passes the server addresses and UDW state from Config, together with the running
                // version string.
                m_udwIterator = m_udw.Connect(Config.UdwState, Config.ServerURL, Config.PatchServerURL, ExecuteVersion.GetVersionString());
                m_elapsedTime = 0f;
            }

            /// <summary>
            /// Shows the final progress text. For code "0" it stores the result in Config before
            /// LoadManifestState runs. For code "-1" it sets m_timeOut, which makes GetNextState
            /// take its timeout branch.
            /// </summary>
            public void End(BootingScript owner)
            {
                if (m_timeOut)
                {
                    //timeout
                    Debug.LogError("udw timeout");
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_UdwTimeOut), 1f);
                }
                else if (string.IsNullOrEmpty(m_udw.GetError()) == false)
                {
                    //error
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_UdwError), 1f);
                }
                else
                {
                    //result
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_UdwDone), 1f);

                    var result = m_udw.GetResult();
                    switch (result.Code)
                    {
                        // Result codes are compared as strings, so "0" matches and a numeric 0
                        // would not.
                        case "0":
                            Config.SetUdwResult(result);
                            break;
                        case "-1":
                            m_timeOut = true;
                            Debug.LogError("udw timeout");
                            owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_UdwTimeOut), 1f);
                            break;
                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// The elapsed-time check comes before MoveNext, so once more than 20 seconds of frame
            /// time have passed the state ends without stepping the enumerator again. For example,
            /// at 30 frames per second the limit is reached after about 600 frames.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_UdwWait), 0f);

                m_elapsedTime += Time.deltaTime;
                if (m_elapsedTime > WaitTime)
                {
                    m_timeOut = true;
                    return false;
                }

                // The state ends when the enumerator runs out; End and GetNextState then check for
                // an error or a result.
                return m_udwIterator.MoveNext();
            }

            /// <summary>
            /// A timeout or a non-empty error is checked before GetResult is read. The default
            /// branch formats the code and message into the invalid-code text, for example code "7"
            /// with its message.
            /// </summary>
            public IBootingState GetNextState()
            {
                if (m_timeOut)
                {
                    //timeout
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_UdwTimeOut));
                }

                if (string.IsNullOrEmpty(m_udw.GetError()) == false)
                {
                    //error
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_UdwError));
                }

                //result
                var result = m_udw.GetResult();
                switch (result.Code)
                {
                    case "0":
                        return new LoadManifestState();
                    case "1":
                        return new ServerSurvayState(result);
                    case "2":
                        return new GotoMarketState(result);
                    case "-1":
                        return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_UdwTimeOut));
                    default:
                        string msg = string.Format(SystemMessage.Get(SystemMessage.Key.BootingDialog_UdwInvalidCode), result.Code, result.Msg);
                        return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), msg);
                }
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Shows the UDW result message with a confirm button that opens the result URL. Update
        /// returns true every frame, so the boot flow stays here. After each confirm, m_showDialog
        /// is reset and the next Update shows the dialog again.
        /// </summary>
        private class GotoMarketState : IBootingState
        {
            private readonly UDW.Result m_udwResult;
            /// <summary>
            /// True while the dialog is shown, so that Update does not create a second copy every
            /// frame.
            /// </summary>
            private bool m_showDialog;

            public GotoMarketState(UDW.Result udwResult)
            {
                m_udwResult = udwResult;
            }

            public void Start(BootingScript owner)
            {
                ShowDialog(owner);
            }

            private void ShowDialog(BootingScript owner)
            {
                if (m_showDialog)
                {
                    return;
                }

                m_showDialog = true;
                owner.m_ui.CreateDialog(
                    0,
                    SystemMessage.Get(SystemMessage.Key.BootingDialog_Title),
                    SystemMessage.Get(SystemMessage.Key.Confirm),
                    m_udwResult.Msg,
                    OnOK,
                    true);
            }

            private void OnOK()
            {
                Application.OpenURL(m_udwResult.Url);
                // Resetting the flag lets the next Update show the dialog again after the URL has
                // been opened.
                m_showDialog = false;
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                ShowDialog(owner);
                return true;
            }

            public IBootingState GetNextState()
            {
                return new LoopState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Shows the UDW result message, and its confirm button quits the application. Update
        /// returns true every frame, so the boot flow does not move past this state.
        /// </summary>
        private class ServerSurvayState : IBootingState
        {
            private readonly UDW.Result m_udwResult;

            public ServerSurvayState(UDW.Result udwResult)
            {
                m_udwResult = udwResult;
            }

            public void Start(BootingScript owner)
            {
                owner.m_ui.CreateDialog(
                    0,
                    SystemMessage.Get(SystemMessage.Key.BootingDialog_Title),
                    SystemMessage.Get(SystemMessage.Key.Confirm),
                    m_udwResult.Msg,
                    OnOK,
                    true);
            }

            private void OnOK()
            {
                Application.Quit();
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                return true;
            }

            public IBootingState GetNextState()
            {
                return new LoopState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Builds the asset bundle core through AssetBundleManagerCoreCreator and waits for its
        /// manifest. On success it goes to CheckFirstInstallState; a null operation or an error
        /// goes to MessageAndRestart.
        /// </summary>
        private class LoadManifestState : IBootingState
        {
            private AssetBundleLoadOperation m_manifestOperation;

            public void Start(BootingScript owner)
            {
                m_manifestOperation = AssetBundleManagerCoreCreator.CreateCore();
            }

            /// <summary>
            /// Runs on every exit, including failures, so the done text shows briefly until
            /// GetNextState's dialog appears.
            /// </summary>
            public void End(BootingScript owner)
            {
                owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_ManifestDone), 1f);
            }

            /// <summary>
            /// Checks for a null operation and then for an error before the progress text, so a
            /// failure shows its message on the frame the state ends.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                if (m_manifestOperation == null)
                {
                    //no response
                    Debug.LogError("m_manifestOperation == null");
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_ManifestNoResponse), 1f);
                    return false;
                }

                if (string.IsNullOrEmpty(m_manifestOperation.Error) == false)
                {
                    //error
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_ManifestError), 1f);
                    return false;
                }

                owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_ManifestWait), 0f);
                return !m_manifestOperation.IsDone();
            }

            public IBootingState GetNextState()
            {
                if (m_manifestOperation == null)
                {
                    //error
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_ManifestNoResponse));
                }

                if (string.IsNullOrEmpty(m_manifestOperation.Error) == false)
                {
                    //error
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_ManifestError));
                }

                return new CheckFirstInstallState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Asks the AssetBundleManager which bundles need updating. If none do, it goes to
        /// LoginState. If some do, it shows a confirm dialog with the download size and, after the
        /// player confirms by button or back key, goes to DownloadPatchState.
        /// </summary>
        private class CheckDownloadState : IBootingState
        {
            private AssetBundlePatchCheckOperation m_patchCheckOperation;
            /// <summary>
            /// Starts as WaitCheck, the enum's first value, because the field is never set before
            /// the first Update.
            /// </summary>
            private State m_state;
            private WwwQueryForBooting m_query;

            public void Start(BootingScript owner)
            {
                // Passes the two retry callbacks below so the query's retry dialogs use the boot
                // title and the patch-check retry text.
                m_query = new WwwQueryForBooting(owner.m_ui, QuitOrRestart, GetErrorRetryTitle, GetErrorRetryMessage);
                // Sets AllowCarrierData to true on the query before the check starts.
                m_query.AllowCarrierData = true;
                m_patchCheckOperation = AssetBundleManager.PatchCheckOperation(m_query);
            }

            private string GetErrorRetryMessage(BootingDownloadQuery query, string assetBundleName)
            {
                return SystemMessage.Get(SystemMessage.Key.BootingDialog_PatchCheckErrorRetry);
            }

            private string GetErrorRetryTitle(BootingDownloadQuery query)
            {
                return SystemMessage.Get(SystemMessage.Key.BootingDialog_Title);
            }

            public void End(BootingScript owner)
            {
            }

            /// <summary>
            /// Only WaitCheck does work. WaitDownloadConfirm keeps running until OnConfirmPatch
            /// sets Done. Error and NoResponse show their text on the last frame. Done and Restart
            /// end the state.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                switch (m_state)
                {
                    case State.WaitCheck:
                        UpdateWaitCheck(owner);
                        break;
                    case State.WaitDownloadConfirm:
                        owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_NoRequirePatch), 1f);
                        break;
                    case State.Error:
                        owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchCheckError), 1f);
                        return false;
                    case State.NoResponse:
                        owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchCheckNoResponse), 1f);
                        return false;
                    case State.Done:
                        return false;
                    case State.Restart:
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Moves to NoResponse on a null operation and to Error when the operation reports one.
            /// After completion it goes to Done when nothing is needed, or shows the confirm dialog
            /// when downloads are needed; until then it shows fractional progress.
            /// </summary>
            private void UpdateWaitCheck(BootingScript owner)
            {
                if (m_patchCheckOperation == null)
                {
                    Debug.LogError("m_patchCheckOperation == null");
                    m_state = State.NoResponse;
                    return;
                }
                
                if (!string.IsNullOrEmpty(m_patchCheckOperation.Error))
                {
                    m_state = State.Error;
                    return;
                }

                if (m_patchCheckOperation.IsDone())
                {
                    // With nothing to download the state finishes on this frame, and GetNextState
                    // later sees the same zero count and picks LoginState.
                    if (m_patchCheckOperation.NeedDownloadCounts == 0)
                    {
                        owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_RequirePatch), 1f);
                        m_state = State.Done;
                    }
                    else
                    {
                        string format = SystemMessage.Get(SystemMessage.Key.BootingDialog_RequirePatch);
                        // The message shows the needed size as formatted by
                        // AssetBundleUtil.GetBytesString.
                        string msg = string.Format(format, AssetBundleUtil.GetBytesString(m_patchCheckOperation.NeedDownloadBytes));
                        NormalDialog dialog = owner.m_ui.CreateDialog(
                            0,
                            SystemMessage.Get(SystemMessage.Key.BootingDialog_Title),
                            SystemMessage.Get(SystemMessage.Key.Progress),
                            msg,
                            OnConfirmPatch,
                            false);
                        // Both handlers are added to the owner's back-key action, so Escape
                        // confirms the patch and closes this dialog, the same as the dialog
                        // button.
                        owner.m_cbPatch += OnConfirmPatch;
                        owner.m_cbPatch += dialog.Close;

                        m_state = State.WaitDownloadConfirm;
                    }
                }
                else
                {
                    // Shows checked count over total. For example, 3 complete of 12 gives a gauge
                    // of 0.25.
                    owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.BootingProgress_PatchCheckWait), (float)m_patchCheckOperation.CompleteCount / (float)m_patchCheckOperation.TotalCount);
                }
            }

            private void OnConfirmPatch()
            {
                m_state = State.Done;
            }

            private void QuitOrRestart()
            {
                Application.Quit();
            }

            private enum State
            {
                WaitCheck,
                WaitDownloadConfirm,
                Error,
                NoResponse,
                Done,
                Restart
            }

            /// <summary>
            /// Done is set only after UpdateWaitCheck has seen a non-null operation, so reading
            /// NeedDownloadCounts here does not dereference null. Restart, NoResponse and Error are
            /// handled first.
            /// </summary>
            public IBootingState GetNextState()
            {
                if (m_state == State.Restart)
                {
                    return new RestartState();
                }

                if (m_state == State.NoResponse)
                {
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_PatchCheckNoResponse));
                }

                if (m_state == State.Error)
                {
                    return new MessageAndRestart(SystemMessage.Get(SystemMessage.Key.BootingDialog_Title), SystemMessage.Get(SystemMessage.Key.BootingDialog_PatchCheckError));
                }

                if (m_patchCheckOperation.NeedDownloadCounts == 0)
                {
                    return new LoginState();
                }
                else
                {
                    return new DownloadPatchState(m_patchCheckOperation.NeedDownloadAssetBundles, m_patchCheckOperation.NeedDownloadBytes);
                }
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Reloads local data and then picks the login route. Mobile login applies only when
        /// Config.LoginState is 2 and the app runs on iPhone or Android; for example, LoginState 2
        /// in a desktop build still goes to the PC login screen.
        /// </summary>
        private class LoginState : IBootingState
        {
            public void Start(BootingScript owner)
            {
                LocalDataContainer.LoadFormData();
            }

            public void End(BootingScript owner)
            {

            }

            public bool Update(BootingScript owner)
            {
                return false;
            }

            public IBootingState GetNextState()
            {
                var isLoginStateMobile = Config.LoginState == 2 && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android);
                if (isLoginStateMobile)
                {
                    return new LoginMobileState();
                }
                else
                {
                    return new LoginPcState();
                }
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Tries to log in without showing buttons. A saved guest login is used directly; otherwise
        /// a silent platform sign-in is started. A token leads to the terms check, and a failed
        /// sign-in leads to AuthenticateState.
        /// </summary>
        private class LoginMobileState : IBootingState
        {
            private TokenState m_tokenState;

            private enum TokenState
            {
                Invalid,
                Valid,
                Guest
            }

            public void Start(BootingScript owner)
            {
                owner.m_ui.ChangeState(BootingSceneUI.State.OnlyBackGround);

                // The guest path sets the stored guest token and guest mode and skips the platform
                // sign-in.
                if (LocalDataContainer.IsGuestLoggedIn)
                {
                    m_tokenState = TokenState.Guest;
                    Engine.Engine.AccessToken = LocalDataContainer.GuestLoginTokenValue;
                    Engine.Engine.GuestLoginMode = true;
                }
                else
                {
                    m_tokenState = TokenState.Invalid;
                    SocialPlatform.SocialPlatform.Instance.SilentAuthenticate();
                }

                // The push token is set on both the guest and the sign-in path.
                Engine.Engine.PushToken = GoogleHandler.GetPushToken();
            }

            public void End(BootingScript owner)
            {
            }

            /// <summary>
            /// Guest login finishes at once. Otherwise the state waits while sign-in is running. If
            /// sign-in ends without success it goes to AuthenticateState. If it succeeds but the
            /// token is still empty, the state keeps waiting with no time limit, until a non-empty
            /// token is stored in Engine.AccessToken.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                if (m_tokenState == TokenState.Guest)
                {
                    return false;
                }

                if (SocialPlatform.SocialPlatform.Instance.Authenticating)
                {
                    return true;
                }

                if (!SocialPlatform.SocialPlatform.Instance.Authenticated)
                {
                    m_tokenState = TokenState.Invalid;
                    return false;
                }

                var accessToken = SocialPlatform.SocialPlatform.Instance.AccessToken;
                Util.DevLogFormat("LoginMobileState : {0} / {1}", SocialPlatform.SocialPlatform.Instance.GetPlatformId(), string.IsNullOrEmpty(accessToken) ? "no token" : "token received");
                if (string.IsNullOrEmpty(accessToken))
                {
                    return true;
                }

                Engine.Engine.AccessToken = accessToken;
                m_tokenState = TokenState.Valid;
                return false;
            }

            public IBootingState GetNextState()
            {
                if (m_tokenState == TokenState.Invalid)
                {
                    return new AuthenticateState();
                }
                else
                {
                    return new CheckTermState();
                }
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Shows the login buttons and waits for one tap. A platform button starts sign-in and
        /// returns to LoginMobileState, which checks the outcome again. The guest button sets guest
        /// mode and goes straight to CheckTermState.
        /// </summary>
        private class AuthenticateState : IBootingState
        {
            private enum Progress
            {
                WaitTouch,
                WaitAuthenticate,
                AuthenticateSuccess,
                AuthenticateFail,
                GuestMode
            }

            private BootingScript m_owner;
            private Progress m_progress;
            /// <summary>
            /// Defaults to PC. It is replaced by the platform of whichever button the player taps.
            /// </summary>
            private ServerLibrary.Packets.PlatformID m_loginPlatform = ServerLibrary.Packets.PlatformID.PC;

            public void Start(BootingScript owner)
            {
                // Sends the finish_download analytics event each time this state starts, including
                // repeats after failed sign-ins.
                SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventWithType(LogEventType.finish_download);

                m_progress = Progress.WaitTouch;
                m_owner = owner;
                m_owner.m_ui.ChangeState(BootingSceneUI.State.LoginGoogle);
                m_owner.m_ui.OnGoogleButtonClickEvent = OnGoogleButtonClick;
                m_owner.m_ui.OnGamecenterButtonClickEvent = OnGamecenterButtonClick;
                m_owner.m_ui.OnFaceBookButtonClickEvent = OnFacebookButtonClick;
                m_owner.m_ui.OnGuestLoginButtonClickEvent = OnGuestLoginButtonClick;
                m_owner.m_ui.OnTwitterButtonClickEvent = OnTwitterButtonClick;
            }

            private void OnGoogleButtonClick()
            {
                // Each handler clears all five button events first, so taps after the first one do
                // nothing while sign-in runs.
                m_owner.m_ui.OnGoogleButtonClickEvent = null;
                m_owner.m_ui.OnGamecenterButtonClickEvent = null;
                m_owner.m_ui.OnFaceBookButtonClickEvent = null;
                m_owner.m_ui.OnTwitterButtonClickEvent = null;
                m_owner.m_ui.OnGuestLoginButtonClickEvent = null;
                m_loginPlatform = ServerLibrary.Packets.PlatformID.GOOGLE;
                Authenticate();
            }

            private void OnGamecenterButtonClick()
            {
                m_owner.m_ui.OnGoogleButtonClickEvent = null;
                m_owner.m_ui.OnGamecenterButtonClickEvent = null;
                m_owner.m_ui.OnFaceBookButtonClickEvent = null;
                m_owner.m_ui.OnTwitterButtonClickEvent = null;
                m_owner.m_ui.OnGuestLoginButtonClickEvent = null;
                m_loginPlatform = ServerLibrary.Packets.PlatformID.GAMECENTER_IOS;
                Authenticate();
            }

            private void OnFacebookButtonClick()
            {
                m_owner.m_ui.OnGoogleButtonClickEvent = null;
                m_owner.m_ui.OnGamecenterButtonClickEvent = null;
                m_owner.m_ui.OnFaceBookButtonClickEvent = null;
                m_owner.m_ui.OnTwitterButtonClickEvent = null;
                m_owner.m_ui.OnGuestLoginButtonClickEvent = null;
                m_loginPlatform = ServerLibrary.Packets.PlatformID.FACEBOOK;
                Authenticate();
            }

            private void OnTwitterButtonClick()
            {
                m_owner.m_ui.OnGoogleButtonClickEvent = null;
                m_owner.m_ui.OnGamecenterButtonClickEvent = null;
                m_owner.m_ui.OnFaceBookButtonClickEvent = null;
                m_owner.m_ui.OnTwitterButtonClickEvent = null;
                m_owner.m_ui.OnGuestLoginButtonClickEvent = null;
                m_loginPlatform = ServerLibrary.Packets.PlatformID.TWITTER;
                Authenticate();
            }

            /// <summary>
            /// Guest mode does not call Authenticate; setting GuestMode ends the state on the next
            /// Update.
            /// </summary>
            private void OnGuestLoginButtonClick()
            {
                Engine.Engine.GuestLoginMode = true;
                m_progress = Progress.GuestMode;
                m_owner.m_ui.OnGoogleButtonClickEvent = null;
                m_owner.m_ui.OnGamecenterButtonClickEvent = null;
                m_owner.m_ui.OnFaceBookButtonClickEvent = null;
                m_owner.m_ui.OnTwitterButtonClickEvent = null;
                m_owner.m_ui.OnGuestLoginButtonClickEvent = null;
            }


            /// <summary>
            /// The UI is switched to its empty state so no buttons show while the platform sign-in
            /// runs; OnAuthenticateResult later records the outcome.
            /// </summary>
            private void Authenticate()
            {
                m_progress = Progress.WaitAuthenticate;
                SocialPlatform.SocialPlatform.Instance.Authenticate(m_loginPlatform, OnAuthenticateResult);
                m_owner.m_ui.ChangeState(BootingSceneUI.State.Empty);
            }

            private void OnAuthenticateResult(bool success)
            {
                m_progress = success ? Progress.AuthenticateSuccess : Progress.AuthenticateFail;
            }

            public void End(BootingScript owner)
            {
 
            }

            /// <summary>
            /// Waits while no button has been tapped or while sign-in is running. Success, failure
            /// and guest mode all end the state.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                return m_progress == Progress.WaitTouch || m_progress == Progress.WaitAuthenticate;
            }

            /// <summary>
            /// Success and failure both return to LoginMobileState. After a failure it sees the
            /// platform is not authenticated and comes back here, so the player can choose again.
            /// </summary>
            public IBootingState GetNextState()
            {
                Util.DevLogFormat("m_progress : {0}", m_progress);
                if (m_progress == Progress.GuestMode)
                {
                    return new CheckTermState();
                }
                else
                {
                    return new LoginMobileState();
                }
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Shows the PC login field and waits for the login button. The entered name becomes the
        /// access token, and the flow goes straight to loading the start scene without the terms
        /// screens.
        /// </summary>
        private class LoginPcState : IBootingState
        {
            private bool m_loginClick;

            public void Start(BootingScript owner)
            {
                owner.m_ui.ChangeState(BootingSceneUI.State.LoginPc);
                owner.m_ui.OnPcVersionLoginButtonClickEvent = PcVersionLoginButtonClick;
                // Gives the name field focus so the player can type at once.
                owner.m_ui.m_pcVersionLoginID.isSelected = true;
            }

            private void PcVersionLoginButtonClick(string loginName)
            {
                m_loginClick = true;
                Engine.Engine.AccessToken = loginName;
                // The push token is a fixed string for PC login.
                Engine.Engine.PushToken = "watcom";
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                return m_loginClick == false;
            }

            public IBootingState GetNextState()
            {
                return new LoadStartSceneAssetState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Fetches the terms content, with a five-second limit. If it succeeds, TermAgreeState
        /// shows it. On a timeout or an error the terms screen is skipped and the start scene
        /// loads.
        /// </summary>
        private class WaitTermState : IBootingState
        {
            private const float WaitTermTime = 5f;
            private Terms m_terms;
            private IEnumerator m_termsIterator;
            private float m_waitTermElapsedTime;
            private bool m_error;

            public void Start(BootingScript owner)
            {
                m_terms = new Terms();
                // The argument passed to Connect is true only when Config.UdwState is 0.
                m_termsIterator = m_terms.Connect(Config.UdwState == 0);
            }

            public void End(BootingScript owner)
            {
            }

            /// <summary>
            /// Time is checked before the enumerator is stepped, so once more than five seconds of
            /// frame time have passed the state ends even if the fetch was about to finish.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                m_waitTermElapsedTime += Time.deltaTime;
                if (m_waitTermElapsedTime > WaitTermTime)
                {
                    Debug.LogError("term timeout");
                    m_error = true;
                    return false;
                }

                if (m_termsIterator.MoveNext())
                {
                    return true;
                }

                // An empty error after the enumerator finishes counts as success, and m_terms then
                // holds the result TermAgreeState reads.
                if (string.IsNullOrEmpty(m_terms.GetError()) == false)
                {
                    Debug.LogError(m_terms.GetError());
                    m_error = true;
                }

                return false;
            }

            public IBootingState GetNextState()
            {
                if (m_error)
                {
                    return new LoadStartSceneAssetState();
                }
                return new TermAgreeState(m_terms);
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Shows the terms and privacy pages side by side in two web views with an agree button.
        /// Agreeing saves the push and alarm choices with AgreeTerm set, and the flow then goes to
        /// loading the start scene.
        /// </summary>
        private class TermAgreeState : IBootingState
        {
            private enum Progress
            {
                Wait,
                GoBack,
                Done
            }

            private readonly Terms m_terms;
            private BootingScript m_owner;
            private Webview m_webView1;
            private Webview m_webView2;
            private Progress m_progress;

            public TermAgreeState(Terms terms)
            {
                m_terms = terms;
            }

            public void Start(BootingScript owner)
            {
                m_owner = owner;
                // Requires m_owner to be set first, because ToggleWebview reads the owner's UI.
                ToggleWebview(true);
            }

            /// <summary>
            /// Turning on creates new web views from the terms result each time, so reopening after
            /// the quit dialog reloads both pages. Turning off closes them and shows only the
            /// background.
            /// </summary>
            private void ToggleWebview(bool isOn)
            {
                if (isOn)
                {
                    // UI rectangles of 540 by 452 starting at x -550 and x 10, with y from -229 to
                    // 223. The left page spans -550 to -10 and the right page spans 10 to 550,
                    // leaving a 20-unit gap in the middle.
                    m_webView1 = CreateWebview(m_owner, new Vector3(-550f, -229f), new Vector3(540f, 452f), m_terms.GetResult().Terms);
                    m_webView2 = CreateWebview(m_owner, new Vector3(10f, -229f), new Vector3(540f, 452f), m_terms.GetResult().Privacy);
                    m_owner.m_ui.ChangeState(BootingSceneUI.State.Agree);
                    m_owner.m_ui.OnAgreeButonClickEvent = CreatePushAgreeNoticeDialog;
                }
                else
                {
                    m_webView1.Close();
                    m_webView2.Close();
                    m_owner.m_ui.ChangeState(BootingSceneUI.State.OnlyBackGround);
                    m_owner.m_ui.OnAgreeButonClickEvent = null;
                }
            }

            /// <summary>
            /// Converts the rectangle's start corner and its far corner, uiStart plus uiSize, into
            /// web view margins through Util.GetUIToWebviewMargin. The margins are truncated to int
            /// when the view is opened.
            /// </summary>
            private static Webview CreateWebview(BootingScript owner, Vector3 uiStart, Vector3 uiSize, string url)
            {
                Vector2 webviewMarginLeftTop = Util.GetUIToWebviewMargin(owner.m_uiRoot, uiStart, true);
                Vector2 webviewMarginRightBottom = Util.GetUIToWebviewMargin(owner.m_uiRoot, uiStart + uiSize, false);
                Webview webView = new Webview();
                webView.Open(url, (int)webviewMarginLeftTop.x, (int)webviewMarginLeftTop.y, (int)webviewMarginRightBottom.x, (int)webviewMarginRightBottom.y, null);
                return webView;
            }

            /// <summary>
            /// Closes the pages and then picks the alarm flag. It is 3 off iPhone, or on iPhone
            /// with push enabled, and 0 on iPhone without push. iPhone with push finishes at once,
            /// other platforms wait for the notice dialog's confirm, and iPhone without push
            /// finishes through OnAgreeButtonClick. The options are saved before any notice dialog
            /// is confirmed.
            /// </summary>
            private void CreatePushAgreeNoticeDialog()
            {
                if (m_webView1 != null)
                {
                    m_webView1.Close();
                }
                if (m_webView1 != null)
                {
                    m_webView2.Close();
                }

                m_owner.m_ui.ChangeState(BootingSceneUI.State.OnlyBackGround);

                byte flag;
                if (Application.platform != RuntimePlatform.IPhonePlayer
                    || (Application.platform == RuntimePlatform.IPhonePlayer && SingletonMonoBehaviour<AnalyticsSingleton>.Instance.IsEnableIosPushNotification()))
                {
                    flag = 3;

                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        m_progress = Progress.Done;
                    }
                    else
                    {
                        m_owner.m_ui.CreateDialog(
                            0,
                            SystemMessage.Get(SystemMessage.Key.Notice),
                            SystemMessage.Get(SystemMessage.Key.Confirm),
                            SystemMessage.Get(SystemMessage.Key.AllowSmsPush),
                            OnAgreeButtonClick,
                            true);
                    }
                }
                else
                {
                    flag = 0;

                    OnAgreeButtonClick();
                }

                Util.DevLogFormat("current agreeFlag : {0}", flag.ToString());
                // The same flag is written to both SMS and push alarms, and AgreeTerm is stored,
                // so CheckTermState skips this screen on later boots.
                Options.SmsAlarm = flag;
                Options.PushAlarm = flag;
                Options.AgreeTerm = true;
                Options.SaveData();
            }

            public void OnQuitDialogDisplayed()
            {
                ToggleWebview(false);
            }

            public void OnQuitDialogClosed()
            {
                ToggleWebview(true);
            }

            /// <summary>
            /// Clearing the agree event stops another tap from running CreatePushAgreeNoticeDialog
            /// again.
            /// </summary>
            private void OnAgreeButtonClick()
            {
                m_owner.m_ui.OnAgreeButonClickEvent = null;
                m_progress = Progress.Done;
                Util.DevLog("close term webview");
            }

            public void End(BootingScript owner)
            {
            }

            public bool Update(BootingScript owner)
            {
                if (m_progress == Progress.Done)
                {
                    return false;
                }
                return true;
            }

            public IBootingState GetNextState()
            {
                return new LoadStartSceneAssetState();
            }
        }

        /// <summary>
        /// Loads the SceneStart asset bundle. If no operation is returned, it moves straight to
        /// loading the scene.
        /// </summary>
        private class LoadStartSceneAssetState : IBootingState
        {
            private AssetBundleLoadLevelOperation m_operation;

            public void Start(BootingScript owner)
            {
                m_operation = AssetBundleUtil.LoadLevelAssetBundle("SceneStart", null);
            }

            public void End(BootingScript owner)
            {

            }

            public bool Update(BootingScript owner)
            {
                if (m_operation == null)
                {
                    return false;
                }

                return !m_operation.IsDone();
            }

            /// <summary>
            /// Reached when the bundle load is done or when no operation was returned.
            /// </summary>
            public IBootingState GetNextState()
            {
                return new LoadStartSceneState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// Loads SceneStart asynchronously and shows its progress on the progress bar.
        /// </summary>
        private class LoadStartSceneState : IBootingState
        {
            private AsyncOperation m_startSceneAync;

            public void Start(BootingScript owner)
            {
                owner.m_ui.ChangeState(BootingSceneUI.State.ProgressBar);
                // Loaded without the additive flag, so SceneStart replaces the boot scene when
                // loading completes.
                m_startSceneAync = SceneManager.LoadSceneAsync("SceneStart");
            }

            public void End(BootingScript owner)
            {
                owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.StartScene_LoadComplete), 1f);
            }

            /// <summary>
            /// Shows the load progress each frame and ends when isDone is true. A null operation
            /// ends the state at once.
            /// </summary>
            public bool Update(BootingScript owner)
            {
                if (m_startSceneAync == null)
                {
                    return false;
                }

                owner.m_ui.ProgressUpdate(SystemMessage.Get(SystemMessage.Key.StartScene_Loading), m_startSceneAync.progress);
                return !m_startSceneAync.isDone;
            }

            /// <summary>
            /// LoopState only idles; it is reached in any frames left before the scene switch.
            /// </summary>
            public IBootingState GetNextState()
            {
                return new LoopState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }

        /// <summary>
        /// The end state. Update always returns true, so the machine stays here and GetNextState is
        /// never reached from BootingScript.Update.
        /// </summary>
        private class LoopState : IBootingState
        {
            public void Start(BootingScript owner)
            {
                
            }

            public void End(BootingScript owner)
            {

            }

            public bool Update(BootingScript owner)
            {
                return true;
            }

            public IBootingState GetNextState()
            {
                return new LoopState();
            }

            public void OnQuitDialogDisplayed()
            {
            }

            public void OnQuitDialogClosed()
            {
            }
        }
    }
}
