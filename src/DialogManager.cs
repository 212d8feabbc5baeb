/*
 * Tracks open modal dialogs in opening order so the newest one can be closed first. AddList
 * registers a dialog under its handle and RemoveList drops it. PopList closes the newest dialog,
 * and PopAll closes every dialog from newest to oldest; both do nothing while a tutorial is
 * running.
 */
using UnityEngine;
using Assets.Script.Engine;
using System.Collections.Generic;

public class DialogManager
{
	private static Dictionary<Handle, ModalComponent> m_elements = new Dictionary<Handle, ModalComponent>();
	private static List<Handle> m_keyList = new List<Handle>();

	public static void AddList(Handle key, ModalComponent target)
	{
		// Add throws on a repeated handle before m_keyList is touched, so the two collections stay
		// matched.
		m_elements.Add(key, target);
		m_keyList.Add(key);
	}

	public static void RemoveList(Handle key)
	{
		if(key == null)
			return;

		ModalComponent target;
		m_elements.TryGetValue(key, out target);
		// A handle is dropped from both collections only when its stored dialog is non-null.
		if(target != null)
		{
			RemoveKeyList(key);
			m_elements.Remove(key);
		}
		
	}

	private static void RemoveKeyList(Handle key)
	{
		for(int i=0; i<m_keyList.Count; i++)
		{
			if(m_keyList[i] == key)
			{
				m_keyList.RemoveAt(i);
				return;
			}
		}
	}

	public static bool PopList()
	{
		if(Assets.Script.Engine.Engine.Instance != null && Assets.Script.Engine.Engine.Instance.TutorialGuideManager.TutorialStarted)
			return false;
		
		if(m_keyList.Count != 0)
		{
			// Returns false after closing one dialog and true only when none was open, so the
			// caller can tell whether the call consumed the input.
			m_elements[GetLastKey].DisposeDialog();
			return false;
		}
		
		return true;
	}

	public static void PopAll()
	{
		if(Assets.Script.Engine.Engine.Instance.TutorialGuideManager.TutorialStarted)
			return;

		// Walks from newest to oldest. Clear then empties both collections whether or not the
		// dialogs removed themselves.
		for(int i = m_keyList.Count - 1 ; i >= 0 ; --i)
		{
			if(m_elements.ContainsKey(m_keyList[i]) && m_elements[m_keyList[i]]!=null)
			{
				m_elements[m_keyList[i]].DisposeDialog();				
			}
		}
		Clear();
	}

	public static int GetCount()
	{
		return m_keyList.Count;
	}

	private static Handle GetLastKey
	{
		get { return (m_keyList.Count == 0) ? null : m_keyList[m_keyList.Count - 1]; }
	}

	public static void Clear()
	{
		for(int i = 0; i < m_keyList.Count; ++i)
		{
			RemoveKeyList(m_keyList[i]);
		}
		m_elements.Clear();
		m_keyList.Clear();
	}
}
