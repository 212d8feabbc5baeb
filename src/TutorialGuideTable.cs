using System.Collections.Generic;
using System.IO;

/// <summary>
/// The tutorial: numbered guides, each a sequence of steps (rows with the same Index, in
/// order; see TutorialGuideInfo).
/// </summary>
public static class TutorialGuideTable
{
	private static readonly SortedDictionary<int, List<TutorialGuideInfo>> s_guides = new SortedDictionary<int, List<TutorialGuideInfo>>();

	public static void Load(Stream stream)
	{
		s_guides.Clear();
		foreach (TutorialGuideInfo info in TableUtil.LoadList(stream, row => new TutorialGuideInfo(row)))
		{
			List<TutorialGuideInfo> steps;
			if (!s_guides.TryGetValue(info.Index, out steps))
			{
				steps = new List<TutorialGuideInfo>();
				s_guides.Add(info.Index, steps);
			}
			steps.Add(info);
		}
	}

	/// <summary>The first guide's index; -3 (no tutorial) without a table.</summary>
	public static int FirstIndex
	{
		get
		{
			foreach (int index in s_guides.Keys)
			{
				return index;
			}
			return -3;
		}
	}

	public static int LastIndex
	{
		get
		{
			int last = -3;
			foreach (int index in s_guides.Keys)
			{
				last = index;
			}
			return last;
		}
	}

	/// <summary>The guide after an index; -3 after the last.</summary>
	public static int GetNextIndex(int index)
	{
		foreach (int next in s_guides.Keys)
		{
			if (next > index)
			{
				return next;
			}
		}
		return -3;
	}

	/// <summary>The steps of a guide, first first; empty for an unknown index.</summary>
	public static Queue<TutorialGuideInfo> GetTutorialGuideInfo(int index)
	{
		List<TutorialGuideInfo> steps;
		return s_guides.TryGetValue(index, out steps) ? new Queue<TutorialGuideInfo>(steps) : new Queue<TutorialGuideInfo>();
	}
}
