using System;
using UnityEngine;

/// <summary>
/// The list of the game's parts that can be downloaded or deleted one at a time; UIReflash shows
/// their install state again.
/// </summary>
public class DivisionDownloadDialog : CloseOnClickDialog
{
	/// <summary>
	/// The installed mark of each part, by install index.
	/// </summary>
	public GameObject[] m_installedMarks;

	Action m_onUIReflash;

	public void SetData(Action onUIReflash)
	{
		m_onUIReflash = onUIReflash;
		UIReflash();
	}

	public void UIReflash()
	{
		for (int i = 0; i < m_installedMarks.Length; i++)
		{
			m_installedMarks[i].SetActive(InstallState.IsInstalled(i));
		}
		if (m_onUIReflash != null)
		{
			m_onUIReflash();
		}
	}
}
