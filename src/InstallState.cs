using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The areas (downloadable parts of the game's content) installed on this device, kept in a
/// file of the persistent data path, one area number a line. InstallArea lists them.
/// </summary>
public static class InstallState
{
	public static readonly string FilePath = Application.persistentDataPath + "/InstallState.dat";

	public static HashSet<int> m_installArea;

	public static int[] InstallArea
	{
		get { return m_installArea != null ? m_installArea.ToArray() : new int[0]; }
	}

	/// <summary>No selection saved yet: the first start on this device.</summary>
	public static bool IsFirstSetup()
	{
		return !File.Exists(FilePath);
	}

	/// <summary>Starts the selection with the given areas and saves it.</summary>
	public static void Init(int[] areas)
	{
		m_installArea = new HashSet<int>(areas ?? new int[0]);
		SaveToFile();
	}

	public static void LoadFromFile()
	{
		m_installArea = new HashSet<int>();
		if (!File.Exists(FilePath))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(FilePath))
		{
			int area;
			if (int.TryParse(line.Trim(), out area))
			{
				m_installArea.Add(area);
			}
		}
	}

	public static void SaveToFile()
	{
		File.WriteAllLines(FilePath, InstallArea.Select(area => area.ToString()).ToArray());
	}

	public static bool IsInstalled(int area)
	{
		return m_installArea != null && m_installArea.Contains(area);
	}

	public static void SetInstall(int area)
	{
		Areas().Add(area);
	}

	public static void SetInstall(int[] areas)
	{
		foreach (int area in areas)
		{
			SetInstall(area);
		}
	}

	public static void SetUnInstall(int area)
	{
		Areas().Remove(area);
	}

	public static void SetUnInstall(int[] areas)
	{
		foreach (int area in areas)
		{
			SetUnInstall(area);
		}
	}

	private static HashSet<int> Areas()
	{
		if (m_installArea == null)
		{
			m_installArea = new HashSet<int>();
		}
		return m_installArea;
	}
}
