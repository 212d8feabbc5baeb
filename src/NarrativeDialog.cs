/*
 * Shows one narration line with optional voice audio, up to three NPC portraits and a skip button,
 * then closes itself. setData decides whether the dialog closes on a timer, waits for the audio
 * under auto play, or stays open until a click. Update runs the skip-button delay and the close
 * countdown in unscaled time. Closing goes through fadeOutEffect or Destroy. DisposeImplement then
 * releases the input lock taken in setData, stops the audio and runs the queued callbacks.
 */
using System;

using UnityEngine;
using Assets.Script.Engine;

public class NarrativeDialog : DialogComponent
{

    public UITextureLoaderFromAssetBundle narratorImageTextureL;
    public UITextureLoaderFromAssetBundle narratorImageTextureC;
    public UITextureLoaderFromAssetBundle narratorImageTextureR;

    public UILabel narratorNameLabelL;
    public UILabel narratorNameLabelC;
    public UILabel narratorNameLabelR;

    public UILabel narrativeLabel;
    public UILabel m_skipButtonLabel;
    public UIButton skipButton;

    /// <summary>
    /// When true, Update never closes the dialog; only a click or Destroy does.
    /// </summary>
    private bool m_isInfinite;
    /// <summary>
    /// Set once Update starts the fade, so fadeOutEffect is not called again on later frames.
    /// </summary>
    private bool delected;
    private bool m_interfaceHide;
    /// <summary>
    /// Handle returned by LockHalt, kept so DisposeImplement unlocks the same lock.
    /// </summary>
    private Handle m_handle;
    /// <summary>
    /// Seconds left before the skip button appears; held at -1 once the button has been shown.
    /// </summary>
    private float m_buttonActiveTime;
    private bool m_skipButtonEnabled;
    private bool m_buttonEnableCheck;

    /// <summary>
    /// Seconds left before Update starts closing the dialog.
    /// </summary>
    private float m_lifeTime = 3f;

    private AudioObject m_audioObject;

    /// <summary>
    /// Callbacks run after disposal. Each setData call adds to this event, so a second call on the
    /// same dialog queues its handlers again.
    /// </summary>
    private event Action m_onNext;

    void OnDestroy()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        
    }



    public void setData(AttachComponent.NarrativeContents contents, Action onDestroy = null, Action onDestroy2 = null)
    {
        // 오디오가 있다면 재생시키고, 오디오 오브젝트를 받아온다.
        if (string.IsNullOrEmpty(contents.AudioID) == false)
        {
            // Played before the other overload runs, because that overload checks m_audioObject
            // when choosing the lifetime.
            m_audioObject = AudioController.Play(contents.AudioID, volume : Options.SfxVolume, delay : contents.AudioDelay);
        }

        // - 나레이션 정보 설정
        setData(contents.narrativeStr, contents.skipButtonEnabled, contents.interfaceHide, contents.lifeTime, contents.buttonActiveTime, contents.onEnd, onDestroy2);

        // - NPC 이미지와 이름 세팅
        SetNpcImgAndName(contents);
    }

    public void setData(string narrativeStr, bool skipButtonEnabled, bool interfaceHide, float lifeTime, float buttonActiveTime, Action onDestroy = null, Action onDestroy2 = null)
    {
        
        // - 나레이션 정보 설정
        if (lifeTime <= 0f)
        {
            // 수동진행
            m_isInfinite = !Engine.Instance.IsAutoPlay;

            // A non-positive lifeTime means no fixed duration. Without auto play the dialog waits
            // for a click. With auto play and no audio it closes after 3 seconds. With auto play
            // and audio the countdown is 0, so Update only waits for the audio to end.
            m_lifeTime = (m_audioObject == null && Engine.Instance.IsAutoPlay) ? 3f : 0f;


        }
        else
        {
            // A positive lifeTime counts down in every mode; under auto play, Update still waits
            // for any audio to finish once the countdown ends.
            m_isInfinite = false;
            m_lifeTime = lifeTime;
        }
        m_skipButtonEnabled = skipButtonEnabled;

        narrativeLabel.text = narrativeStr;
        if (skipButton != null)
            skipButton.gameObject.SetActive(skipButtonEnabled);

        if (m_skipButtonLabel != null)
            m_skipButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Skip);

        if (onDestroy != null)
        {
            m_onNext += onDestroy;
        }

        if (onDestroy2 != null)
        {
            m_onNext += onDestroy2;
        }

        m_interfaceHide = interfaceHide;
        
        // Locks user control until DisposeImplement unlocks it with the stored handle.
        if(m_interfaceHide)
            m_handle = Engine.Instance.UserControlHalt.LockHalt();

        m_buttonActiveTime = buttonActiveTime;
        // The button appears at once only when there is no delay; otherwise Update reveals it
        // after buttonActiveTime seconds.
        skipButton.gameObject.SetActive(m_buttonActiveTime == 0 && m_skipButtonEnabled);
    }

    private void SetNpcImgAndName(AttachComponent.NarrativeContents contents)
    {
        // Without addNpc only the first NPC entry is placed; with it, all three entries are tried
        // in order.
        if (!contents.addNpc)
        {
            //npc0을 담당
            if (!string.IsNullOrEmpty(contents.narratorImgUrl))
            {
                switch (contents.npcPos)
                {
                    case NarrativeDialogEventReceiver.SerifPosition.LEFT:
                        LocateLeftNpc(contents.narratorImgUrl, contents.npcName, contents.isActiveNpcUrl);
                        break;
                    case NarrativeDialogEventReceiver.SerifPosition.CENTER:
                        LocateCenterNpc(contents.narratorImgUrl, contents.npcName, contents.isActiveNpcUrl);
                        break;
                    case NarrativeDialogEventReceiver.SerifPosition.RIGHT:
                        LocateRightNpc(contents.narratorImgUrl, contents.npcName, contents.isActiveNpcUrl);
                        break;
                    default:
                        break;
                }
            }

            return;
        }

        //npc0을 담당
        if (!string.IsNullOrEmpty(contents.narratorImgUrl))
        {
            switch (contents.npcPos)
            {
                case NarrativeDialogEventReceiver.SerifPosition.LEFT:
                    LocateLeftNpc(contents.narratorImgUrl, contents.npcName, contents.isActiveNpcUrl);
                    break;
                case NarrativeDialogEventReceiver.SerifPosition.CENTER:
                    LocateCenterNpc(contents.narratorImgUrl, contents.npcName, contents.isActiveNpcUrl);
                    break;
                case NarrativeDialogEventReceiver.SerifPosition.RIGHT:
                    LocateRightNpc(contents.narratorImgUrl, contents.npcName, contents.isActiveNpcUrl);
                    break;
                default:
                    break;
            }
        }
        //npc1을 담당
        if (!string.IsNullOrEmpty(contents.narratorImgUrl1))
        {
            // Entries are placed in order, so when two share a position the earlier one keeps it,
            // unless it was placed with an empty name.
            switch (contents.npc1Pos)
            {
                case NarrativeDialogEventReceiver.SerifPosition.LEFT:
                    LocateLeftNpc(contents.narratorImgUrl1, contents.npcName1, contents.isActiveNpcUrl1);
                    break;
                case NarrativeDialogEventReceiver.SerifPosition.CENTER:
                    LocateCenterNpc(contents.narratorImgUrl1, contents.npcName1, contents.isActiveNpcUrl1);
                    break;
                case NarrativeDialogEventReceiver.SerifPosition.RIGHT:
                    LocateRightNpc(contents.narratorImgUrl1, contents.npcName1, contents.isActiveNpcUrl1);
                    break;
                default:
                    break;
            }
        }

        //npc2을 담당
        if (!string.IsNullOrEmpty(contents.narratorImgUrl2))
        {
            switch (contents.npc2Pos)
            {
                case NarrativeDialogEventReceiver.SerifPosition.LEFT:
                    LocateLeftNpc(contents.narratorImgUrl2, contents.npcName2, contents.isActiveNpcUrl2);
                    break;
                case NarrativeDialogEventReceiver.SerifPosition.CENTER:
                    LocateCenterNpc(contents.narratorImgUrl2, contents.npcName2, contents.isActiveNpcUrl2);
                    break;
                case NarrativeDialogEventReceiver.SerifPosition.RIGHT:
                    LocateRightNpc(contents.narratorImgUrl2, contents.npcName2, contents.isActiveNpcUrl2);
                    break;
                default:
                    break;
            }
        }
    }

    private void LocateLeftNpc(string url,string name,bool isActiveNpcUrl )
    {
        // Nothing is placed when the slot's loader returns no texture.
        if (narratorImageTextureL.GetTexture() == null)
        {
            return;
        }
        // An active name label marks the slot as taken, so a later NPC for the same side is
        // ignored. A slot filled with an empty name leaves its label off and can be overwritten.
        if (narratorNameLabelL.gameObject.activeSelf)
        {
            return;
        }
        narratorNameLabelL.gameObject.SetActive(!string.IsNullOrEmpty(name));
        narratorNameLabelL.text = name;
        narratorImageTextureL.SetTextureName(url);
        narratorImageTextureL.SwitcSethDarkImage(isActiveNpcUrl);

        // The active NPC gets depth 2003, one above the inactive 2002, so it draws over the other
        // portraits.
        int imgDepth = isActiveNpcUrl ? 2003 : 2002;
        narratorImageTextureL.SetDeapth(imgDepth);
    }

    private void LocateCenterNpc(string url,string name,bool isActiveNpcUrl )
    {
        // Same slot rules as LocateLeftNpc, applied to the center slot.
        if (narratorImageTextureC.GetTexture() == null)
        {
            return;
        }
        if (narratorNameLabelC.gameObject.activeSelf)
        {
            return;
        }

        narratorNameLabelC.gameObject.SetActive(!string.IsNullOrEmpty(name));
        narratorNameLabelC.text = name;
        narratorImageTextureC.SetTextureName(url);
        narratorImageTextureC.SwitcSethDarkImage(isActiveNpcUrl);

        int imgDepth = isActiveNpcUrl ? 2003 : 2002;
        narratorImageTextureC.SetDeapth(imgDepth);
    }

    private void LocateRightNpc(string url, string name, bool isActiveNpcUrl)
    {
        // Same slot rules as LocateLeftNpc, applied to the right slot.
        if (narratorImageTextureR.GetTexture() == null)
        {
            return;
        }
        if (narratorNameLabelR.gameObject.activeSelf)
        {
            return;
        }

        narratorNameLabelR.gameObject.SetActive(!string.IsNullOrEmpty(name));
        narratorNameLabelR.text = name;
        narratorImageTextureR.SetTextureName(url);
        narratorImageTextureR.SwitcSethDarkImage(isActiveNpcUrl);

        int imgDepth = isActiveNpcUrl ? 2003 : 2002;
        narratorImageTextureR.SetDeapth(imgDepth);
    }

    void Update()
    {
        // Counts down while the value is non-negative. On the first frame below zero it shows the
        // button once and holds the timer at -1. With buttonActiveTime 1.5, the button appears
        // after about 1.5 unscaled seconds.
        if (m_buttonActiveTime >= 0)
        {
            // Unscaled time keeps the countdown running when the game's time scale changes.
            m_buttonActiveTime -= Engine.Instance.UnscaledDeltaTime;
        }
        else if (m_buttonActiveTime < 0 && !m_buttonEnableCheck)
        {
            m_buttonEnableCheck = true;
            m_buttonActiveTime = -1;
            skipButton.gameObject.SetActive(m_skipButtonEnabled);
        }

        if (delected)
            return;

        if (m_isInfinite)
            return;

        // With m_lifeTime 3, the fade starts about three unscaled seconds after setData.
        if (m_lifeTime > 0f)
        {
            m_lifeTime -= Engine.Instance.UnscaledDeltaTime;
        }
        else 
        {
            // Under auto play, the close waits, checking every frame, until there is no audio
            // object or it has stopped playing.
            if (Engine.Instance.IsAutoPlay)
            {
                //인게임이고 자동진행중
                if (m_audioObject == null || m_audioObject.IsPlaying() == false)
                {
                    delected = true;
                    fadeOutEffect(0f);
                }
            }
            else
            {
                //인게임이거나 튜토리얼에서 수동진행중
                delected = true;
                fadeOutEffect(0f);
            }
        }
    }

    protected override void DisposeImplement()
    {
        // Releases the input lock using the handle taken in setData.
        if (m_interfaceHide)
            Engine.Instance.UserControlHalt.UnlockHalt(m_handle);

        if (m_audioObject != null)
        {
            StopNarrativeAudio();
        }

        base.DisposeImplement();
        // Callbacks run only after the base disposal step has finished.
        if (m_onNext != null)
        {
            m_onNext();
        }
    }


    public void Destroy()
    {
        Dispose();
    }

    public void OnButtonClick()
    {
        // A skip click closes the dialog at once, whatever the timers show.
        fadeOutEffect(0f);
    }


    private void StopNarrativeAudio()
    {
        // 나레이션 사운드 정지
        if (m_audioObject.audioItem == null)
            return;

        // Returns early when the audio object has no item. In AllSimultaneously mode several
        // objects play under one audio ID, so every playing object for that ID is stopped, not
        // only the one returned by Play.
        if (m_audioObject.audioItem.SubItemPickMode == AudioPickSubItemMode.AllSimultaneously)
        {
            // AllSimultaneously 모드일 경우에는 플레이하고 있는 모든 오디오 오브젝트에게 Stop을 명령한다.
            AudioObject[] allPlayingAudioObjects = AudioController.GetPlayingAudioObjects(m_audioObject.audioID);

            foreach (AudioObject playingAudioObject in allPlayingAudioObjects)
            {
                playingAudioObject.Stop();
            }
        }
        else
        {
            m_audioObject.Stop();
        }
    }
}
