using System;
using DividedDownload;
using UnityEngine;

/// <summary>
/// The list of the game's parts (areas, by install index) that can be downloaded or deleted one at
/// a time: each has its installed mark and its download and delete buttons, which hand the area to
/// the divided download that this dialog runs while it is open. UIReflash shows their install
/// state again; the dialog closes only while no download or delete runs.
/// </summary>
public class DivisionDownloadDialog : DialogComponent
{
	/// <summary>
	/// The installed mark of each part, by install index.
	/// </summary>
	public GameObject[] m_installedMarks;
	public UIButton[] m_downloadButtons;
	public UIButton[] m_deleteButtons;

	DividedDownloadManager m_manager;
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

	void Awake()
	{
		m_manager = new DividedDownloadManager();
	}

	void Update()
	{
		m_manager.Update();
	}

	public void OnButtonClick(GameObject target)
	{
		int area = Array.FindIndex(m_downloadButtons, button => button.gameObject == target);
		if (area >= 0)
		{
			m_manager.Download(new[] { area });
			return;
		}
		area = Array.FindIndex(m_deleteButtons, button => button.gameObject == target);
		if (area >= 0)
		{
			m_manager.Delete(new[] { area });
			return;
		}
		if (m_manager.CanDispose)
		{
			fadeOutEffect(0f);
		}
	}
}
