using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A step of the tutorial (a row of TutorialGuideTable): where it plays, what its dialog shows
/// (NPC, texts, a mask over the screen with a hole, a pointer), which buttons stay usable, and
/// how it ends. Columns are named like the members; lists are split by '|', vectors are "x|y".
/// </summary>
public class TutorialGuideInfo
{
	public enum GuideForType
	{
		Village,
		Stage,
		EventStart,
		EventChain,
	}

	public enum GuideType
	{
		Empty,
		Dialog,
	}

	public enum AnchorType
	{
		Center,
		Top,
		Bottom,
		Left,
		Right,
	}

	public enum MaskShapeType
	{
		Rectangle,
		Circle,
	}

	public enum MaskBorderType
	{
		None,
		Line,
	}

	public enum BubbleDirectionType
	{
		Up,
		Down,
		Left,
		Right,
	}

	public enum GuideStepTerminateType
	{
		None,
		Now,
		ServerSync,
	}

	public int Index;
	public int GuideStep;
	public GuideForType GuideFor;
	/// <summary>The stages a Stage step plays in (none: any).</summary>
	public MapID[] MapIDs;
	public GuideType GuideStepType;
	public string NpcSprite;
	public string TitleText;
	public string DialogText;
	public bool MaskEnable;
	public Vector2 MaskCenter;
	public Vector2 MaskSize;
	public AnchorType Anchor;
	public MaskShapeType MaskShape;
	public MaskBorderType MaskBorder;
	public BubbleDirectionType BubbleDirection;
	public int RemainTime;
	public bool UseOnlyRemainTime;
	public bool Pause;
	public bool LockHalt;
	public bool SkipEnabled;
	public bool ShowPointer;
	public int PointerAngle;
	public int[] ActivateButtonIdentifiersArray;
	public List<int> ActivateButtonIdentifiers;
	public bool ActivateButtonOnly;
	public int[] HideButtonIdentifiers;
	public GuideStepTerminateType GuideStepTerminate;
	/// <summary>The step's end is reported at once (true) rather than when it finishes.</summary>
	public bool GuideStepTerminateDelayOrNow;
	public MapID JumpMapID;
	/// <summary>The guide a skip jumps to (-1: the next one).</summary>
	public int SkipNextGuideIndex;

	public TutorialGuideInfo(CSVRow row)
	{
		Index = row.GetInt("Index");
		GuideStep = row.SafeGetInt("GuideStep");
		GuideFor = row.SafeGetEnum("GuideFor", GuideForType.Village);
		MapIDs = System.Array.ConvertAll(Ints(row.SafeGetString("MapIDs")), id => new MapID(id));
		GuideStepType = row.SafeGetEnum("GuideStepType", GuideType.Empty);
		NpcSprite = row.SafeGetString("NpcSprite");
		TitleText = row.SafeGetString("TitleText");
		DialogText = row.SafeGetString("DialogText");
		MaskEnable = row.SafeGetInt("MaskEnable") == 1;
		MaskCenter = Vector(row.SafeGetString("MaskCenter"));
		MaskSize = Vector(row.SafeGetString("MaskSize"));
		Anchor = row.SafeGetEnum("Anchor", AnchorType.Center);
		MaskShape = row.SafeGetEnum("MaskShape", MaskShapeType.Rectangle);
		MaskBorder = row.SafeGetEnum("MaskBorder", MaskBorderType.None);
		BubbleDirection = row.SafeGetEnum("BubbleDirection", BubbleDirectionType.Down);
		RemainTime = row.SafeGetInt("RemainTime");
		UseOnlyRemainTime = row.SafeGetInt("UseOnlyRemainTime") == 1;
		Pause = row.SafeGetInt("Pause") == 1;
		LockHalt = row.SafeGetInt("LockHalt") == 1;
		SkipEnabled = row.SafeGetInt("SkipEnabled") == 1;
		ShowPointer = row.SafeGetInt("ShowPointer") == 1;
		PointerAngle = row.SafeGetInt("PointerAngle");
		ActivateButtonIdentifiersArray = Ints(row.SafeGetString("ActivateButtonIdentifiers"));
		ActivateButtonIdentifiers = new List<int>(ActivateButtonIdentifiersArray);
		ActivateButtonOnly = row.SafeGetInt("ActivateButtonOnly") == 1;
		HideButtonIdentifiers = Ints(row.SafeGetString("HideButtonIdentifiers"));
		GuideStepTerminate = row.SafeGetEnum("GuideStepTerminate", GuideStepTerminateType.None);
		GuideStepTerminateDelayOrNow = row.SafeGetInt("GuideStepTerminateDelayOrNow") == 1;
		JumpMapID = new MapID(row.SafeGetInt("JumpMapID", -1));
		SkipNextGuideIndex = row.SafeGetInt("SkipNextGuideIndex", -1);
	}

	private static int[] Ints(string text)
	{
		return CSVRow.ParseList<int>(text, int.TryParse).ToArray();
	}

	private static Vector2 Vector(string text)
	{
		string[] cells = text.Split('|');
		float x, y;
		return cells.Length == 2 && float.TryParse(cells[0], out x) && float.TryParse(cells[1], out y) ? new Vector2(x, y) : Vector2.zero;
	}

	/// <summary>Whether the step plays in a game of that type (a Stage step only on its stages, when it names any).</summary>
	public bool CanPlay(GuideForType gameType, MapID[] mapIDs)
	{
		if (gameType != GuideFor)
		{
			return false;
		}
		if (gameType != GuideForType.Stage || MapIDs.Length == 0)
		{
			return true;
		}
		foreach (MapID mapID in mapIDs)
		{
			if (System.Array.IndexOf(MapIDs, mapID) >= 0)
			{
				return true;
			}
		}
		return false;
	}
}
