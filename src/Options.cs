using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The player's saved settings (sound, alarms, graphics, terms agreement, hidden equipment), kept
/// as "Name=Value" lines in Options.dat of the persistent data path. Setters change memory only;
/// SaveData writes the file.
/// </summary>
public static class Options
{
	private static readonly string OptionsPath = Application.persistentDataPath + "/Options.dat";

	private static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();

	public static float BgmVolume
	{
		get { return GetFloat("BgmVolume", 1f); }
		set { s_values["BgmVolume"] = value.ToString(CultureInfo.InvariantCulture); }
	}

	public static float SfxVolume
	{
		get { return GetFloat("SfxVolume", 1f); }
		set { s_values["SfxVolume"] = value.ToString(CultureInfo.InvariantCulture); }
	}

	public static float BgmSoundVolume
	{
		get { return BgmVolume; }
	}

	public static float SfxSoundVolume
	{
		get { return SfxVolume; }
	}

	/// <summary>An AlarmInfo value; 0 until the terms are agreed to.</summary>
	public static byte SmsAlarm
	{
		get { return (byte)GetInt("SmsAlarm", 0); }
		set { s_values["SmsAlarm"] = value.ToString(); }
	}

	/// <summary>An AlarmInfo value; 0 until the terms are agreed to.</summary>
	public static byte PushAlarm
	{
		get { return (byte)GetInt("PushAlarm", 0); }
		set { s_values["PushAlarm"] = value.ToString(); }
	}

	public static bool AgreeTerm
	{
		get { return GetBool("AgreeTerm", false); }
		set { s_values["AgreeTerm"] = value.ToString(); }
	}

	public static GraphicQualityOption GraphicQuality
	{
		get { return (GraphicQualityOption)GetInt("GraphicQuality", (int)GraphicQualityOption.High); }
		set { s_values["GraphicQuality"] = ((int)value).ToString(); }
	}

	public static ResolutionOption Resolution
	{
		get { return (ResolutionOption)GetInt("Resolution", (int)ResolutionOption.High); }
		set { s_values["Resolution"] = ((int)value).ToString(); }
	}

	public static FramerateOption FrameRate
	{
		get { return (FramerateOption)GetInt("FrameRate", (int)FramerateOption.High); }
		set { s_values["FrameRate"] = ((int)value).ToString(); }
	}

	public static bool EnableBloom
	{
		get { return GetBool("EnableBloom", true); }
		set { s_values["EnableBloom"] = value.ToString(); }
	}

	public static bool EnableVibrate
	{
		get { return GetBool("EnableVibrate", true); }
		set { s_values["EnableVibrate"] = value.ToString(); }
	}

	public static bool GetInvisibleHelmet(int classId)
	{
		return GetBool("InvisibleHelmet" + classId, false);
	}

	public static bool GetInvisibleCloak(int classId)
	{
		return GetBool("InvisibleCloak" + classId, false);
	}

	public static bool GetInvisibleCostumeWeapon(int classId)
	{
		return GetBool("InvisibleCostumeWeapon" + classId, false);
	}

	public static bool GetInvisibleCostumeArmor(int classId)
	{
		return GetBool("InvisibleCostumeArmor" + classId, false);
	}

	public static bool GetInvisibleCostumeUnderwear(int classId)
	{
		return GetBool("InvisibleCostumeUnderwear" + classId, false);
	}

	public static bool GetInvisiblePet(int classId)
	{
		return GetBool("InvisiblePet" + classId, false);
	}

	/// <summary>
	/// Reads the saved file (a missing file leaves the defaults) and applies the settings when
	/// apply is true.
	/// </summary>
	public static void LoadFromData(bool apply)
	{
		s_values.Clear();
		try
		{
			if (File.Exists(OptionsPath))
			{
				foreach (string line in File.ReadAllLines(OptionsPath))
				{
					string[] args = line.Split(new[] { '=' }, 2);
					if (args.Length == 2)
					{
						s_values[args[0]] = args[1];
					}
				}
			}
		}
		catch (Exception e)
		{
			Util.DevLog("load options exception:" + e.Message);
		}

		if (apply)
		{
			Apply();
		}
	}

	public static void SaveData()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in s_values)
		{
			lines.Add(pair.Key + "=" + pair.Value);
		}
		File.WriteAllLines(OptionsPath, lines.ToArray());
	}

	public static void Apply()
	{
		ApplyFrameRate(true);
		ApplyBloom();
	}

	/// <summary>Applies the settings one frame later, after a dialog has closed.</summary>
	public static IEnumerator ApplyCoroutine()
	{
		yield return null;
		Apply();
	}

	/// <summary>
	/// Sets the target frame rate of the FrameRate option (High 60, Middle 45, Low 30); unless
	/// force is true it is set only when it differs.
	/// </summary>
	public static void ApplyFrameRate(bool force)
	{
		int rate = FrameRate == FramerateOption.High ? 60 : FrameRate == FramerateOption.Middle ? 45 : 30;
		if (force || Application.targetFrameRate != rate)
		{
			Application.targetFrameRate = rate;
		}
	}

	public static void ApplyBloom()
	{
		foreach (FactorialBloomScript bloom in UnityEngine.Object.FindObjectsOfType<FactorialBloomScript>())
		{
			bloom.enabled = EnableBloom;
		}
	}

	private static string GetRaw(string name)
	{
		string value;
		return s_values.TryGetValue(name, out value) ? value : null;
	}

	private static float GetFloat(string name, float defaultValue)
	{
		float value;
		return float.TryParse(GetRaw(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	private static int GetInt(string name, int defaultValue)
	{
		int value;
		return int.TryParse(GetRaw(name), out value) ? value : defaultValue;
	}

	private static bool GetBool(string name, bool defaultValue)
	{
		bool value;
		return bool.TryParse(GetRaw(name), out value) ? value : defaultValue;
	}
}
