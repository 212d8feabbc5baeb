/*
 * Plays cutscene sounds in sequence: each call to PlayBgAudio, PlayFxAudio or PlayVoiceAudio plays
 * the next id from its own list, with voice lines picked by the player's class. Awake creates a
 * separate audio controller under this object with the option volumes, and OnDestroy fades out
 * every sound started here.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using UnityEngine;

public class ImageCutsceneAudioScript : MonoBehaviour
{
    /// <summary>
    /// Seconds each played sound takes to fade out on destroy.
    /// </summary>
    private const float m_fadeOutTime = 2.0f;

    public AudioController m_additionalAudioControllerPrefab;
    public string[] m_bgIds;
    public string[] m_fxds;
    public string[] m_voiceIdsPc1;
    public string[] m_voiceIdsPc2;
    public string[] m_voiceIdsPc3;
    public string[] m_voiceIdsPc4;
    public string[] m_voiceIdsPc5;
    public string[] m_voiceIdsPc6;

    /// <summary>
    /// Class IDs 0 to 5 pick lists Pc1 to Pc6; any other ID gives null, and PlayVoiceAudio then
    /// only logs a warning.
    /// </summary>
    private string[] VoiceIds
    {
        get
        {
            switch (Engine.Instance.PCClassID)
            {
                case 0:
                    return m_voiceIdsPc1;
                case 1:
                    return m_voiceIdsPc2;
                case 2:
                    return m_voiceIdsPc3;
                case 3:
                    return m_voiceIdsPc4;
                case 4:
                    return m_voiceIdsPc5;
                case 5:
                    return m_voiceIdsPc6;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Each cursor starts at 0, advances by one per played sound and is never reset, so each id in
    /// a list plays at most once per instance.
    /// </summary>
    private int m_bgCursor;
    private int m_fxCursor;
    private int m_voiceCursor;
    private AudioController m_additionalAudioControllerInstance;
    private readonly List<AudioObject> m_playedAudioObjects = new List<AudioObject>();

    private void Awake()
    {
        m_additionalAudioControllerInstance = Instantiate(m_additionalAudioControllerPrefab);
        Util.SetBgmSoundVolume(m_additionalAudioControllerInstance, Options.BgmSoundVolume);
        Util.SetEtcSoundVolume(m_additionalAudioControllerInstance, Options.BgmSoundVolume);
        Util.SetSfxSoundVolume(m_additionalAudioControllerInstance, Options.SfxSoundVolume);
        m_additionalAudioControllerInstance.transform.parent = gameObject.transform;
    }

    /// <summary>
    /// The cursor is passed by ref so the caller's field advances; a null list or one already used
    /// up logs a warning and plays nothing.
    /// </summary>
    private void PlayAudio(ref int cursor, string[] ids)
    {
        if (ids == null || cursor >= ids.Length)
        {
            Debug.LogWarning("Audio is end");
            return;
        }

        string id = ids[cursor];
        AudioObject audio = AudioController.Play(id);
        m_playedAudioObjects.Add(audio);
        ++cursor;
    }

    public void PlayBgAudio()
    {
        PlayAudio(ref m_bgCursor, m_bgIds);
    }

    public void PlayFxAudio()
    {
        PlayAudio(ref m_fxCursor, m_fxds);
    }

    public void PlayVoiceAudio()
    {
        PlayAudio(ref m_voiceCursor, VoiceIds);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < m_playedAudioObjects.Count; ++i)
        {
            // Null entries are skipped.
            if (m_playedAudioObjects[i] == null)
            {
                continue;
            }

            m_playedAudioObjects[i].Stop(m_fadeOutTime);
        }

        m_playedAudioObjects.Clear();
    }
}
