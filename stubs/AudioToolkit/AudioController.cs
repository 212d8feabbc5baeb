// Stand-in for the audio toolkit: AudioController, which plays sounds and music by audio ID. It
// plays nothing; it keeps the current music and its categories' volumes.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	static AudioObject sCurrentMusic;

	readonly Dictionary<string, float> mCategoryVolumes = new Dictionary<string, float>();

	/// <summary>The music playing or paused, or null.</summary>
	public static AudioObject currentMusic
	{
		get { return sCurrentMusic != null ? sCurrentMusic : null; }
	}

	/// <summary>Volume of the category, 1 until it is set.</summary>
	public float GetCategoryVolume(string name)
	{
		float volume;
		return mCategoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
	}

	public void SetCategoryVolume(string name, float volume)
	{
		mCategoryVolumes[name] = volume;
	}

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1f);
	}

	public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f)
	{
		return AudioObject.Create(audioID, Vector3.zero, null, volume, delay, false);
	}

	/// <summary>Plays at that world position, under the parent if there is one.</summary>
	public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay, float startTime)
	{
		return AudioObject.Create(audioID, worldPosition, parentObj, volume, delay, false);
	}

	/// <summary>Plays under the object, at its position.</summary>
	public static AudioObject Play(string audioID, Transform parentObj, float volume, float delay, float startTime)
	{
		return AudioObject.Create(audioID, parentObj.position, parentObj, volume, delay, false);
	}

	/// <summary>Stops the current music and plays that one in a loop.</summary>
	public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		StopMusic(0f);
		sCurrentMusic = AudioObject.Create(audioID, Vector3.zero, null, volume, delay, true);
		return sCurrentMusic;
	}

	public static void StopMusic(float fadeOut)
	{
		if (currentMusic != null)
			currentMusic.Stop();
		sCurrentMusic = null;
	}

	public static void PauseMusic(float fadeOut)
	{
		if (currentMusic != null)
			currentMusic.Pause();
	}

	public static void UnpauseMusic(float fadeIn)
	{
		if (currentMusic != null)
			currentMusic.Unpause();
	}

	/// <summary>The sounds with that ID that are playing.</summary>
	public static AudioObject[] GetPlayingAudioObjects(string audioID)
	{
		List<AudioObject> list = new List<AudioObject>();
		foreach (AudioObject audio in FindObjectsOfType<AudioObject>())
			if (audio.audioID == audioID && audio.IsPlaying())
				list.Add(audio);
		return list.ToArray();
	}
}
