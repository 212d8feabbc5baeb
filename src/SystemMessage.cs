/*
 * Load fills a static dictionary that Get reads. Load clears it, falls back to the asset named
 * AssetName when the given table is null or empty, and stops with the dictionary empty if that
 * fails too. Get works before or without Load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the booting scene, read before any table is loaded. The table is a text asset of
/// one "Key&lt;tab&gt;Text" line a key (the booting scene's, else the text asset "SystemMessage");
/// a key without a line reads as its own name.
/// </summary>
public static class SystemMessage
{
	/// <summary>
	/// Loaded through Resources.Load, so it must name a text asset under a Resources folder.
	/// </summary>
	public const string AssetName = "SystemMessage";

	public enum Key
	{
		Notice,
		Quit,
		Confirm,
		Progress,
		Error,
		NoticeId,
		TrunkServerButton,
		AllowSmsPush,
		StartScene_Loading,
		StartScene_LoadComplete,
		Boomerang_Connecting,
		Boomerang_NoConnect,
		Boomerang_NoResponse,
		Boomerang_Fail,
		BootingDialog_Title,
		BootingDialog_QuitDialogMessage,
		BootingDialog_PatchError,
		BootingDialog_AllowCarrierData,
		BootingDialog_PatchCheckNoResponse,
		BootingDialog_PatchCheckError,
		BootingDialog_PatchCheckErrorRetry,
		BootingDialog_RequirePatch,
		BootingDialog_ManifestNoResponse,
		BootingDialog_ManifestError,
		BootingDialog_UdwTimeOut,
		BootingDialog_UdwError,
		BootingDialog_UdwInvalidCode,
		BootingProgress_PatchNoResponse,
		BootingProgress_PatchDone,
		BootingProgress_PatchError,
		BootingProgress_PatchExtract,
		BootingProgress_PatchDownload,
		BootingProgress_PatchCheckWait,
		BootingProgress_PatchCheckError,
		BootingProgress_PatchCheckNoResponse,
		BootingProgress_NoRequirePatch,
		BootingProgress_RequirePatch,
		BootingProgress_ManifestWait,
		BootingProgress_ManifestDone,
		BootingProgress_ManifestError,
		BootingProgress_ManifestNoResponse,
		BootingProgress_UdwWait,
		BootingProgress_UdwDone,
		BootingProgress_UdwError,
		BootingProgress_UdwTimeOut,
		PatchError_NoFileInfoErrorCode,
		PatchError_CrcErrorCode,
		PatchError_FileSizeMismatchErrorCode,
		PatchError_NoResponseErrorCode,
		PatchError_TimeOutErrorCode,
		PatchError_UnhandledErrorCode,
	}

	/// <summary>
	/// Holds only the keys that the last successful Load found lines for.
	/// </summary>
	private static readonly Dictionary<Key, string> s_texts = new Dictionary<Key, string>();

	public static void Load(TextAsset table)
	{
		// Clearing first means a load that finds no text leaves the dictionary empty rather than
		// holding the previous table's lines.
		s_texts.Clear();
		if (table == null || string.IsNullOrEmpty(table.text))
		{
			table = Resources.Load<TextAsset>(AssetName);
		}
		if (table == null || string.IsNullOrEmpty(table.text))
		{
			return;
		}

		UIStringTable.ReadLines(table.text, s_texts);
	}

	public static string Get(Key key)
	{
		string text;
		// For example, with no line for Key.Quit this returns "Quit", the enum name.
		return s_texts.TryGetValue(key, out text) ? text : key.ToString();
	}
}
