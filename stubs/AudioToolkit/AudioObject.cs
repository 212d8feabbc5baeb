// Stand-in for the audio toolkit: AudioObject, one sound being played, on an object of its own. It
// plays nothing: a sound ends on the first frame after its delay, music goes on until it is
// stopped.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	string mAudioID;
	AudioItem mAudioItem;
	float mVolume = 1f;
	float mDelayLeft;
	bool mLoops;
	bool mPaused;

	public string audioID
	{
		get { return mAudioID; }
	}

	public AudioItem audioItem
	{
		get { return mAudioItem; }
	}

	public float volume
	{
		get { return mVolume; }
		set { mVolume = value; }
	}

	/// <summary>A new sound with that ID on an object of its own, under the parent if there is one.</summary>
	internal static AudioObject Create(string audioID, Vector3 worldPosition, Transform parent, float volume, float delay, bool loops)
	{
		GameObject go = new GameObject("AudioObject:" + audioID);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.position = worldPosition;
		AudioObject audio = go.AddComponent<AudioObject>();
		audio.mAudioID = audioID;
		audio.mAudioItem = new AudioItem { Name = audioID };
		audio.mVolume = volume;
		audio.mDelayLeft = delay;
		audio.mLoops = loops;
		return audio;
	}

	public bool IsPlaying()
	{
		return this != null && !mPaused;
	}

	public void Pause()
	{
		mPaused = true;
	}

	public void Unpause()
	{
		mPaused = false;
	}

	/// <summary>Stops the sound: its object is destroyed.</summary>
	public void Stop()
	{
		Destroy(gameObject);
	}

	/// <summary>Stops the sound; with nothing heard there is nothing to fade out.</summary>
	public void Stop(float fadeOutLength)
	{
		Stop();
	}

	void Update()
	{
		if (mLoops || mPaused)
			return;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= Time.deltaTime;
			return;
		}
		Stop();
	}
}
