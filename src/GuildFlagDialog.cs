using UnityEngine;

/// <summary>
/// The editor of the guild's flag (emblem): its base, main and sub marks and their colours.
/// </summary>
public class GuildFlagDialog : CloseOnClickDialog
{
	/// <summary>
	/// A flag: the keys of the base, main and sub marks, and the colours of the base inside, base
	/// outline, main mark and sub mark, in that order.
	/// </summary>
	public struct GuildFlagInformation
	{
		public int[] m_ID;
		public Color[] m_color;
	}
}
