// Stand-in for NGUI: UITweener, which moves a value from its start to its end over its duration, a
// frame at a time, then runs its onFinished delegates and calls callWhenFinished on eventReceiver.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	/// <summary>The tween whose onFinished delegates are running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	/// <summary>With callWhenFinished: the object whose scripts get that message at the end.</summary>
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft;
	/// <summary>False until the first frame after a start: the delay is read then, as callers set it after Begin.</summary>
	bool mStarted;

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mStarted = false;
		enabled = true;
	}

	/// <summary>Goes back to the start of the direction it plays in.</summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		mStarted = false;
		Sample(mFactor, false);
	}

	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= Time.deltaTime;
			return;
		}
		mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : mDirection;
		if (mFactor > 0f && mFactor < 1f)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		Finish();
	}

	void Finish()
	{
		UITweener previous = current;
		current = this;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			foreach (MonoBehaviour mb in eventReceiver.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = mb.FindMethod(callWhenFinished);
				if (m != null)
					EngineLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { this });
			}
		}
		current = previous;
	}

	/// <summary>Applies the value at that point (0 to 1) of the tween, eased.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - (float)Math.Sin(0.5f * Mathf.PI * (1f - val));
				break;
			case Method.EaseOut:
				val = (float)Math.Sin(0.5f * Mathf.PI * val);
				break;
			case Method.EaseInOut:
				val = val - (float)Math.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
				break;
			case Method.BounceIn:
				val = Bounce(val);
				break;
			case Method.BounceOut:
				val = 1f - Bounce(1f - val);
				break;
		}
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f)
			return 7.5685f * val * val;
		if (val < 0.727272f)
			return 7.5625f * (val -= 0.545454f) * val + 0.75f;
		if (val < 0.90909f)
			return 7.5625f * (val -= 0.818181f) * val + 0.9375f;
		return 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Starts a tween of that kind on the object (added if it has none), from the start.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mStarted = false;
		comp.enabled = true;
		return comp;
	}

	/// <summary>For a duration of 0 or less the tween takes its end value at once and stops.</summary>
	protected void EndAtOnceIfNoDuration()
	{
		if (duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}
}
