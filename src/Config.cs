using System.Collections.Generic;
using Assets.Script;
using UnityEngine;

/// <summary>
/// Settings of this client, read from the text asset "Config" ("Name=Value" lines, '#' starts a
/// comment): the servers it talks to and the switches of the start. The file documents each
/// name. The UDW answer of the start is kept here too.
/// </summary>
public static class Config
{
	public const string AssetName = "Config";

	private static Dictionary<string, string> s_values = new Dictionary<string, string>();

	/// <summary>0: the live web server (WebURL), any other value: the test one (TestWebURL).</summary>
	public static int UdwState
	{
		get { return GetInt("UdwState", 0); }
	}

	/// <summary>2 signs in through the social platform on phones; other values ask for a name.</summary>
	public static int LoginState
	{
		get { return GetInt("LoginState", 0); }
	}

	public static int Market
	{
		get { return GetInt("Market", 0); }
	}

	public static bool IOSReviewSetting
	{
		get { return GetInt("IOSReviewSetting", 0) == 1; }
	}

	/// <summary>1 shows the frame counter in combat.</summary>
	public static int FrameStatus { get; set; }

	/// <summary>Host of the login server.</summary>
	public static string ServerURL
	{
		get { return GetValue(s_values, "ServerURL", string.Empty); }
	}

	/// <summary>Port of the login server.</summary>
	public static int ServerPort
	{
		get { return GetInt("ServerPort", 0); }
	}

	/// <summary>Base URL of the patch server, without a trailing '/'.</summary>
	public static string PatchServerURL
	{
		get { return GetValue(s_values, "PatchServerURL", string.Empty); }
	}

	/// <summary>Base URL of the live web server (UDW, terms, notices), ending in '/'.</summary>
	public static string WebURL
	{
		get { return GetValue(s_values, "WebURL", string.Empty); }
	}

	/// <summary>Base URL of the test web server, ending in '/'.</summary>
	public static string TestWebURL
	{
		get { return GetValue(s_values, "TestWebURL", string.Empty); }
	}

	public static UDW.Result.UdwData UdwData { get; private set; }

	public static void LoadFromData()
	{
		TextAsset asset = Resources.Load<TextAsset>(AssetName);
		s_values = ParseValues(asset != null ? asset.text : string.Empty);
		FrameStatus = GetInt("FrameStatus", 0);
		UdwData = new UDW.Result.UdwData();
	}

	public static void SetUdwResult(UDW.Result result)
	{
		UdwData = result.Data;
	}

	/// <summary>Reads "Name=Value" lines; blank lines and lines starting with '#' are skipped.</summary>
	public static Dictionary<string, string> ParseValues(string text)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string rawLine in (text ?? string.Empty).Split('\n'))
		{
			string line = rawLine.Trim();
			int separator = line.IndexOf('=');
			if (line.Length == 0 || line[0] == '#' || separator <= 0)
			{
				continue;
			}
			values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
		}
		return values;
	}

	public static string GetValue(Dictionary<string, string> values, string name, string defaultValue)
	{
		string value;
		return values.TryGetValue(name, out value) ? value : defaultValue;
	}

	private static int GetInt(string name, int defaultValue)
	{
		int value;
		return int.TryParse(GetValue(s_values, name, string.Empty), out value) ? value : defaultValue;
	}
}
