using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Engine.Effect;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Helpers many parts of the game share: logs, time and dates (with the server's clock),
/// colours and texts, chance, sounds, lights and effects of scenes, web views.
/// </summary>
public static class Util
{
	#region logs

	public static bool IsEditor
	{
		get { return Application.isEditor; }
	}

	public static bool IsStandalone
	{
		get
		{
			RuntimePlatform platform = Application.platform;
			return platform != RuntimePlatform.Android && platform != RuntimePlatform.IPhonePlayer;
		}
	}

	/// <summary>Not running (an editor tool without play).</summary>
	public static bool IsEditMode
	{
		get { return !Application.isPlaying; }
	}

	public static void DevLog(string message)
	{
		Debug.Log(message);
	}

	public static void DevLogFormat(string format, params object[] args)
	{
		Debug.LogFormat(format, args);
	}

	public static void EditorLog(string message)
	{
		Debug.Log(message);
	}

	public static void EditorDebugModeLog(string message)
	{
		Debug.Log(message);
	}

	public static void EditorDebugModeLogFormat(string format, params object[] args)
	{
		Debug.LogFormat(format, args);
	}

	public static void EditorLogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void EditorLogWarningFormat(string format, params object[] args)
	{
		Debug.LogWarning(string.Format(format, args));
	}

	public static void EditorLogError(string message)
	{
		Debug.LogError(message);
	}

	public static void EditorLogErrorFormat(string format, params object[] args)
	{
		Debug.LogError(args.Length > 0 ? string.Format(format, args) : format);
	}

	public static void ShowDamageLog(CreatureScript attacker, CreatureScript target, AttackTable.AttackPriority attackPriority, bool isLongRange, int damage, bool dead, DefeatType defeatType = DefeatType.None)
	{
		DevLogFormat("damage {0} -> {1}: {2} ({3}, long range {4}, dead {5}, {6})", attacker != null ? attacker.Name : "-", target != null ? target.Name : "-", damage, attackPriority, isLongRange, dead, defeatType);
	}

	public static void ShowDamageInfoLog(CreatureScript attacker, CreatureScript target, params object[] values)
	{
		DevLogFormat("damage info {0} -> {1}: {2}", attacker != null ? attacker.Name : "-", target != null ? target.Name : "-", string.Join(", ", Array.ConvertAll(values, value => Convert.ToString(value, CultureInfo.InvariantCulture))));
	}

	public static void ShowGroggyLog(string name, float groggyTime, float time, float incPercent)
	{
		DevLogFormat("groggy {0}: {1} -> {2} (+{3}%)", name, groggyTime, time, incPercent);
	}

	public static void ShowGroggyDownLog(string name, float groundTime, float downTime, float incPercent, float random)
	{
		DevLogFormat("groggy down {0}: {1} -> {2} (+{3}%, random {4})", name, groundTime, downTime, incPercent, random);
	}

	#endregion

	#region values and texts

	public static bool IsNull(object target)
	{
		UnityEngine.Object unityObject = target as UnityEngine.Object;
		return target == null || (unityObject is UnityEngine.Object && unityObject == null);
	}

	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>The array as a read-only list.</summary>
	public static System.Collections.ObjectModel.ReadOnlyCollection<T> AsReadOnly<T>(this T[] array)
	{
		return Array.AsReadOnly(array);
	}

	/// <summary>The index of the first element that matches, or -1.</summary>
	public static int FindIndex<T>(this T[] array, Predicate<T> match)
	{
		return Array.FindIndex(array, match);
	}

	public static TValue TryGetValue<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key)
	{
		TValue value;
		return dictionary.TryGetValue(key, out value) ? value : default(TValue);
	}

	public static T Find<T>(IEnumerable<T> items, Func<T, bool> match) where T : class
	{
		foreach (T item in items)
		{
			if (match(item))
			{
				return item;
			}
		}
		return null;
	}

	public static void Fire(Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void Fire<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (action != null)
		{
			action(arg1, arg2);
		}
	}

	/// <summary>True with a chance of percent in 100.</summary>
	public static bool RandomSuccess(int percent)
	{
		return UnityEngine.Random.Range(0, 100) < percent;
	}

	/// <summary>True with a chance of value in 10,000.</summary>
	public static bool RandomSuccessMan(long value)
	{
		return UnityEngine.Random.Range(0, 10000) < value;
	}

	/// <summary>"1,234,567"; showSign puts "+" before a positive amount.</summary>
	public static string GetCurrencyFormat(this long value, bool showSign = false)
	{
		return (showSign && value > 0 ? "+" : string.Empty) + value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	public static string MakeReadableLevel(Level level)
	{
		return MakeReadableLevel(level.RawValue);
	}

	/// <summary>"Lv.12"; levels above the class cap read as guardian levels from 1 ("G.Lv.3").</summary>
	public static string MakeReadableLevel(int level)
	{
		int maxLevel = FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value;
		return level > maxLevel && maxLevel > 0 ? "G.Lv." + (level - maxLevel) : "Lv." + level;
	}

	/// <summary>Removes the white space (line breaks too) at both ends.</summary>
	public static string TrimAll(string text)
	{
		return text == null ? string.Empty : text.Trim();
	}

	/// <summary>Makes "[" shown as it is in a label instead of starting a colour code.</summary>
	public static string EscapeBBCode(string text)
	{
		return text == null ? string.Empty : text.Replace("[", "[[]");
	}

	/// <summary>A chat stamp is written as "{name}".</summary>
	public static bool CheckStampMessage(string message)
	{
		return !string.IsNullOrEmpty(message) && message.Length > 2 && message[0] == '{' && message[message.Length - 1] == '}';
	}

	/// <summary>Puts the player's names in a text: {UserName}, {KnightageName}.</summary>
	public static string ReplaceCommonSubstitutions(string text)
	{
		if (string.IsNullOrEmpty(text) || Engine.Instance == null)
		{
			return text;
		}
		CreatureInfo info = Engine.Instance.PlayerInfo;
		return text.Replace("{UserName}", info != null ? info.CreatureName : Engine.Instance.UserName)
			.Replace("{KnightageName}", Engine.Instance.KnightAgeName);
	}

	#endregion

	#region colours

	/// <summary>"RRGGBB" or "RRGGBBAA".</summary>
	public static Color HexStringToColor(string hex)
	{
		uint value = uint.Parse(hex, NumberStyles.HexNumber);
		if (hex.Length <= 6)
		{
			value = (value << 8) | 0xFF;
		}
		return IntToColor((int)value);
	}

	/// <summary>An RGBA colour packed in an int, 8 bits a channel, red highest.</summary>
	public static Color IntToColor(int value)
	{
		uint rgba = (uint)value;
		return new Color(((rgba >> 24) & 0xFF) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
	}

	/// <summary>"RRGGBB", as a label's colour code takes it.</summary>
	public static string ColorToStirng(Color color)
	{
		return string.Format("{0:X2}{1:X2}{2:X2}", (int)(Mathf.Clamp01(color.r) * 255f), (int)(Mathf.Clamp01(color.g) * 255f), (int)(Mathf.Clamp01(color.b) * 255f));
	}

	#endregion

	#region time

	private static long s_serverTimeOffset;

	/// <summary>The server's clock (Unix seconds): the game's times follow it from now on.</summary>
	public static void SetServerTime(long serverTime)
	{
		s_serverTimeOffset = serverTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static int GetUnixTimeNow()
	{
		return (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + s_serverTimeOffset);
	}

	/// <summary>Now, by the server's clock, in local time.</summary>
	public static DateTime GetGameTimeSince()
	{
		return DateTime.Now.AddSeconds(s_serverTimeOffset);
	}

	public static DateTime ConvertUnix2DateTime(long unixTime)
	{
		return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
	}

	/// <summary>The next given weekday after the day (a week on when it is that weekday), at the hour.</summary>
	public static DateTime GetNextWeekDay(DateTime from, System.DayOfWeek day, int hour = 0)
	{
		int days = ((int)day - (int)from.DayOfWeek + 7) % 7;
		return from.Date.AddDays(days == 0 ? 7 : days).AddHours(hour);
	}

	/// <summary>"2d 3h", "3h 4m", "4m" of a time left.</summary>
	public static string MakeReadableDateTime(TimeSpan span)
	{
		if (span.TotalDays >= 1)
		{
			return string.Format("{0}d {1}h", span.Days, span.Hours);
		}
		if (span.TotalHours >= 1)
		{
			return string.Format("{0}h {1}m", span.Hours, span.Minutes);
		}
		return string.Format("{0}m", Math.Max(0, span.Minutes));
	}

	public static string GetString(TimeSpan span, DateTimeFormatType format)
	{
		switch (format)
		{
			case DateTimeFormatType.Day:
				return ((int)Math.Ceiling(span.TotalDays)).ToString();
			default:
				return MakeReadableDateTime(span);
		}
	}

	public static string GetString(DateTime time, DateTimeFormatType format)
	{
		switch (format)
		{
			case DateTimeFormatType.Day:
				return time.ToString("dd");
			case DateTimeFormatType.MonthDay:
				return time.ToString("MM/dd");
			case DateTimeFormatType.MonthDayHourMinute:
				return time.ToString("MM/dd HH:mm");
			default:
				return time.ToString("yyyy/MM/dd HH:mm");
		}
	}

	/// <summary>"mm:ss".</summary>
	public static string GetTimeString(float seconds)
	{
		int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
		return string.Format("{0:00}:{1:00}", total / 60, total % 60);
	}

	/// <summary>"hh:mm" of a time in seconds.</summary>
	public static string SecondsToHourAndMinuts(this int seconds)
	{
		int total = Mathf.Max(0, seconds);
		return string.Format("{0:00}:{1:00}", total / 3600, total / 60 % 60);
	}

	/// <summary>"hh:mm:ss".</summary>
	public static string GetTimeStringWithFormat(float seconds)
	{
		int total = Mathf.Max(0, (int)seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
	}

	/// <summary>The curve of a tween at t (0 to 1); steeper doubles an ease's power.</summary>
	public static float Sample(UITweener.Method method, float t, bool steeper)
	{
		t = Mathf.Clamp01(t);
		float power = steeper ? 4f : 2f;
		switch (method)
		{
			case UITweener.Method.EaseIn:
				return Mathf.Pow(t, power);
			case UITweener.Method.EaseOut:
				return 1f - Mathf.Pow(1f - t, power);
			case UITweener.Method.EaseInOut:
				return t < 0.5f ? Mathf.Pow(t * 2f, power) * 0.5f : 1f - Mathf.Pow((1f - t) * 2f, power) * 0.5f;
			default:
				return t;
		}
	}

	#endregion

	#region sound

	public static void SetBgmSoundVolume(AudioController controller, float volume)
	{
		if (controller != null)
		{
			controller.SetCategoryVolume(AudioDefine.MusicCategory, volume);
		}
	}

	public static void SetEtcSoundVolume(AudioController controller, float volume)
	{
		if (controller != null)
		{
			controller.SetCategoryVolume(AudioDefine.EtcCategory, volume);
		}
	}

	public static void SetSfxSoundVolume(AudioController controller, float volume)
	{
		if (controller != null)
		{
			controller.SetCategoryVolume(AudioDefine.SfxCategory, volume);
		}
	}

	#endregion

	#region scene objects

	public static Transform FindTransform(Transform root, string name)
	{
		if (root == null)
		{
			return null;
		}
		if (root.name == name)
		{
			return root;
		}
		for (int i = 0; i < root.childCount; ++i)
		{
			Transform found = FindTransform(root.GetChild(i), name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void SetLayerRecursively(GameObject target, int layer)
	{
		if (target == null)
		{
			return;
		}
		target.layer = layer;
		foreach (Transform child in target.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	public static void ChangeLayers(GameObject target, int layer)
	{
		SetLayerRecursively(target, layer);
	}

	private static readonly List<Light> s_hiddenLights = new List<Light>();

	/// <summary>Turns the scene's lights off (for a show window with its own light); RestoreSceneLights turns them on.</summary>
	public static void HideSceneLights()
	{
		foreach (Light light in UnityEngine.Object.FindObjectsOfType<Light>())
		{
			if (light.enabled)
			{
				light.enabled = false;
				s_hiddenLights.Add(light);
			}
		}
	}

	public static void RestoreSceneLights()
	{
		foreach (Light light in s_hiddenLights)
		{
			if (light != null)
			{
				light.enabled = true;
			}
		}
		s_hiddenLights.Clear();
	}

	/// <summary>Forgets the hidden lights (their scene is gone).</summary>
	public static void NullifyLightObjects()
	{
		s_hiddenLights.Clear();
	}

	/// <summary>A show window camera draws over the scene: it clears depth only.</summary>
	public static void SetShowWindowCameraClearFlag(Camera camera)
	{
		if (camera != null)
		{
			camera.clearFlags = CameraClearFlags.Depth;
		}
	}

	/// <summary>A viewport point laid out for a 16:9 screen, moved so it keeps its place on this screen's aspect.</summary>
	public static Vector3 Viewport16x9ToCurrent(Camera camera, Vector3 viewport16x9)
	{
		float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 16f / 9f;
		float x = 0.5f + (viewport16x9.x - 0.5f) * (16f / 9f) / aspect;
		return new Vector3(x, viewport16x9.y, viewport16x9.z);
	}

	public static float GetCameraDistanceOffset(int classID)
	{
		DataManager data = Engine.Instance.DataManager;
		return data != null && data.m_cameraDistanceOffsets != null && classID >= 0 && classID < data.m_cameraDistanceOffsets.Length ? data.m_cameraDistanceOffsets[classID] : 0f;
	}

	public static float GetCameraFovOffset(int classID)
	{
		DataManager data = Engine.Instance.DataManager;
		return data != null && data.m_cameraFovOffsets != null && classID >= 0 && classID < data.m_cameraFovOffsets.Length ? data.m_cameraFovOffsets[classID] : 0f;
	}

	#endregion

	#region combat

	/// <summary>The players of the member list on the player's side.</summary>
	public static List<CreatureScript> GetMySidePlayers(CreatureScript[] members)
	{
		List<CreatureScript> players = new List<CreatureScript>();
		foreach (CreatureScript member in members)
		{
			if (!IsNull(member) && member.IsMyTeam)
			{
				players.Add(member);
			}
		}
		return players;
	}

	/// <summary>The groggy mark over a creature's head.</summary>
	public static IEffectHandle CreateGroggyEffect(CreatureScript creature, GameObject effectPrefab)
	{
		if (IsNull(creature) || effectPrefab == null)
		{
			return null;
		}
		IEffectHandle handle = creature.AttachEffect(new EffectAttachInfo(effectPrefab));
		UpdateGroggyEffect(creature, handle);
		return handle;
	}

	public static void UpdateGroggyEffect(CreatureScript creature, IEffectHandle handle)
	{
		if (handle != null && !IsNull(creature))
		{
			handle.Position = creature.Center + Vector3.up * creature.Volume;
		}
	}

	/// <summary>A creature that climbs in keeps off the walkable mesh until it stands.</summary>
	public static void PresetBeforeClimbingSpawn(CreatureScript creature)
	{
		creature.SetEnableNavMeshAgent(false);
	}

	/// <summary>The level-up effect on the player.</summary>
	public static void CreateLevelUpEffect(int level)
	{
		CreatureScript player = Engine.Instance.Player;
		DataManager data = Engine.Instance.DataManager;
		if (!IsNull(player) && data != null && data.m_levelUpEffect != null)
		{
			player.AttachEffect(new EffectAttachInfo(data.m_levelUpEffect));
		}
		DevLogFormat("level up: {0}", level);
	}

	/// <summary>A message of a raid (boss states), shown for time seconds.</summary>
	public static void ShowRaidMessage(string message, bool isBottom, float time, NoticeDialogType type)
	{
		if (Engine.Instance.UIContainer != null)
		{
			Engine.Instance.UIContainer.CreateIngameNotice(true, message, null, string.Empty, NoticeWindow.CloseType.Timer, time, isBottom);
		}
	}

	#endregion

	#region web views

	/// <summary>
	/// Opens a web page over the UI, its edges pushed in by the margins (UI units: left/top and
	/// right/bottom) turned to screen pixels.
	/// </summary>
	public static Webview CreateWebView(GameObject uiRoot, string url, Vector2 marginLeftTop, Vector2 marginRightBottom, Action<bool> onPageLoaded = null)
	{
		float scale = UIToScreenScale(uiRoot);
		Webview webview = new Webview();
		webview.Open(url, (int)(marginLeftTop.x * scale), (int)(marginLeftTop.y * scale), (int)(marginRightBottom.x * scale), (int)(marginRightBottom.y * scale), onPageLoaded);
		return webview;
	}

	/// <summary>
	/// The screen margin of a UI position (relative to the UI centre): from the left/top edges
	/// when leftTop, else from the right/bottom edges.
	/// </summary>
	public static Vector2 GetUIToWebviewMargin(GameObject uiRoot, Vector3 uiPosition, bool leftTop)
	{
		float scale = UIToScreenScale(uiRoot);
		float x = Screen.width * 0.5f + uiPosition.x * scale;
		float y = Screen.height * 0.5f - uiPosition.y * scale;
		return leftTop ? new Vector2(x, y) : new Vector2(Screen.width - x, Screen.height - y);
	}

	private static float UIToScreenScale(GameObject uiRoot)
	{
		UIRoot root = uiRoot != null ? uiRoot.GetComponent<UIRoot>() : null;
		return root != null && root.manualHeight > 0 ? (float)Screen.height / root.manualHeight : 1f;
	}

	#endregion
}
