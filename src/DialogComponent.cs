using System;
using UnityEngine;

/// <summary>
/// Base of the dialogs: it fades in when it starts and fades out before it is destroyed. OnDispose
/// runs when it goes.
/// </summary>
public class DialogComponent : ModalComponent
{
	/// <summary>
	/// The index values that the Create...Dialog calls take.
	/// </summary>
	public static class DialogType
	{
		public const int Default = 0;
		public const int Ok = 0;
		public const int Type_NO = 1;
		public const int POPUP = 2;
		public const int TITLE = 3;
	}

	/// <summary>
	/// Seconds of the fade in.
	/// </summary>
	public float WaitingTime = 0.2f;

	/// <summary>
	/// While true, the back key leaves the dialogs that check it open.
	/// </summary>
	public bool IgnoreESCEvent;

	/// <summary>
	/// While true, every fadeOutEffect runs, even while an earlier one is on its way.
	/// </summary>
	public bool IgnoreLockEvent;

	/// <summary>
	/// True once a fade out has started, e.g. before a dialog that sets itself up in Start is done.
	/// </summary>
	public bool FadeOurPlayFirst { get; private set; }

	public Action OnDispose;

	float m_fadeOutTime = 0.2f;

	/// <summary>
	/// Set while a fade out is on its way, so that a second one is not started.
	/// </summary>
	bool m_locked;

	protected virtual void Start()
	{
		TweenAlpha tw = TweenAlpha.Begin(gameObject, WaitingTime, 1f);
		tw.from = 0f;
		tw.method = UITweener.Method.EaseOut;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "FadeInFinished";
	}

	protected virtual void FadeInFinished()
	{
	}

	public void SetFadeOutTime(float time)
	{
		m_fadeOutTime = time;
	}

	/// <summary>
	/// Lets the next fadeOutEffect start again, e.g. a click that closes at once a dialog whose
	/// delayed fade out is waiting.
	/// </summary>
	public void UnLock()
	{
		m_locked = false;
	}

	/// <summary>
	/// Fades out after delayTime seconds, then disposes the dialog.
	/// </summary>
	public virtual void fadeOutEffect(float delayTime = 0)
	{
		if (m_locked && !IgnoreLockEvent)
		{
			return;
		}
		m_locked = true;
		FadeOurPlayFirst = true;

		TweenAlpha tw = TweenAlpha.Begin(gameObject, m_fadeOutTime, 0f);
		tw.delay = delayTime;
		tw.ResetToBeginning();
		tw.method = UITweener.Method.EaseIn;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "FadeOutFinished";
	}

	protected void FadeOutFinished()
	{
		Dispose();
	}

	protected override void DisposeImplement()
	{
		if (OnDispose != null)
		{
			OnDispose();
		}
		base.DisposeImplement();
	}
}
