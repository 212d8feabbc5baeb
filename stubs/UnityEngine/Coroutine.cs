// Stand-in for the Unity engine: Coroutine, a running IEnumerator of a MonoBehaviour (nested
// IEnumerators run in place; it waits on null, WaitForSeconds(Realtime), another Coroutine,
// AsyncOperation or WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_methodName;
		internal bool m_done;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		int m_waitFrame;
		float m_resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_methodName = methodName;
			if (routine != null)
				m_stack.Push(routine);
		}

		internal void Stop()
		{
			m_done = true;
			m_stack.Clear();
			m_owner.m_coroutines.Remove(this);
		}

		/// <summary>True when what it waits on is over; yield null and the rest wait for a later frame.</summary>
		internal bool IsReady()
		{
			if (m_done || Time.frameCount <= m_waitFrame)
				return false;
			if (m_wait is WaitForSeconds)
				return Time.time >= m_resumeTime;
			if (m_wait is WaitForSecondsRealtime)
				return Time.realtimeSinceStartup >= m_resumeTime;
			if (m_wait is Coroutine)
				return ((Coroutine)m_wait).m_done;
			if (m_wait is AsyncOperation)
				return ((AsyncOperation)m_wait).isDone;
			if (m_wait is WWW)
				return ((WWW)m_wait).isDone;
			return true;
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Advance()
		{
			while (!m_done)
			{
				if (m_stack.Count == 0)
				{
					Stop();
					return;
				}
				IEnumerator top = m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_done)
					return;
				if (!moved)
				{
					m_stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					m_stack.Push((IEnumerator)current);
					continue;
				}
				m_wait = current;
				m_waitFrame = Time.frameCount;
				if (current is WaitForSeconds)
					m_resumeTime = Time.time + ((WaitForSeconds)current).m_seconds;
				else if (current is WaitForSecondsRealtime)
					m_resumeTime = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)current).m_seconds;
				return;
			}
		}
	}
}
