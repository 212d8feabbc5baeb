using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Engine;

/// <summary>
/// Plays the departure of the characters sent on a dispatch, one after another, then closes.
/// </summary>
public class DispatchStartDialog : DialogComponent
{
	/// <summary>
	/// One portrait a character slot.
	/// </summary>
	public UITextureLoaderFromAssetBundle[] m_portraits;
	public float m_stepTime = 0.5f;

	/// <summary>
	/// dispatchInfo holds the class IDs sent.
	/// </summary>
	public void StartAnimationData(List<int> dispatchInfo)
	{
		for (int i = 0; i < m_portraits.Length; i++)
		{
			bool shown = i < dispatchInfo.Count;
			m_portraits[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_portraits[i].SetTextureName(UIUnitConverter.GetPCJobTextureName(dispatchInfo[i]));
			}
		}
		fadeOutEffect(m_stepTime * (dispatchInfo.Count + 1));
	}
}
