/*
 * Each added option becomes an Entry that records the attach handles its values produced on the
 * creature. Start and Add apply values through OptionApply, and End or disposing an entry releases
 * those handles. The m_started flag only records the last request. Mask levels are handled apart
 * from values and read the same entries.
 */
using System.Collections.Generic;

namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// The options of one phase of one creature. While started, every option's values are
	/// applied to the creature; End takes them off again. The hit and deal masks of the options
	/// are raised separately, by StartHitAndDealMasks.
	/// </summary>
	public class OptionGroupInstance
	{
		/// <summary>
		/// The handle Add returns to the caller; disposing it removes the entry from its group and
		/// takes its applied values off the creature.
		/// </summary>
		private class Entry : IOptionHandle
		{
			public readonly OptionGroupInstance m_owner;
			public readonly OptionTableInfo m_info;
			public readonly List<IAttachValueHandle> m_handles = new List<IAttachValueHandle>();

			public Entry(OptionGroupInstance owner, OptionTableInfo info)
			{
				m_owner = owner;
				m_info = info;
			}

			public void Dispose()
			{
				m_owner.Remove(this);
			}
		}

		private readonly CreatureScript m_creature;
		private readonly List<Entry> m_entries = new List<Entry>();
		private bool m_started;
		private bool m_masksStarted;
		private bool m_hideEffect;

		public OptionGroupInstance(CreatureScript creature)
		{
			m_creature = creature;
		}

		/// <summary>
		/// With startWhenCreate the entry is applied at once and the group is marked started;
		/// without it the entry waits for the next Start, even if the group is already running.
		/// </summary>
		public IOptionHandle Add(OptionTableInfo info, bool startWhenCreate)
		{
			var entry = new Entry(this, info);
			m_entries.Add(entry);
			if (startWhenCreate)
			{
				m_started = true;
				StartEntry(entry);
			}
			return entry;
		}

		private void Remove(Entry entry)
		{
			// A second Dispose of the same entry finds nothing in the list and does nothing.
			if (!m_entries.Remove(entry))
				return;
			EndEntry(entry);
		}

		private void StartEntry(Entry entry)
		{
			// A non-empty handle list means the entry is already applied, so calling Start twice
			// does not stack its values.
			if (entry.m_handles.Count > 0)
				return;
			foreach (OptionValue value in entry.m_info.Values)
			{
				// A null handle leaves nothing to take off later, so it is not stored.
				IAttachValueHandle handle = OptionApply.ApplyOption(m_creature, value);
				if (handle != null)
					entry.m_handles.Add(handle);
			}
		}

		private static void EndEntry(Entry entry)
		{
			foreach (IAttachValueHandle handle in entry.m_handles)
				handle.Dispose();
			entry.m_handles.Clear();
		}

		public void Start()
		{
			m_started = true;
			foreach (Entry entry in m_entries)
				StartEntry(entry);
		}

		public void End()
		{
			m_started = false;
			foreach (Entry entry in m_entries)
				EndEntry(entry);
		}

		public bool Started
		{
			get { return m_started; }
		}

		public void StartHitAndDealMasks()
		{
			m_masksStarted = true;
			foreach (Entry entry in m_entries)
			{
				OptionTableInfo info = entry.m_info;
				// Only levels above zero change a mask; this method has no guard, so a second call
				// raises the same levels again.
				if (info.HitMaskLevel > 0)
					m_creature.HitMaskCondition.ChangeLevel(info.HitMaskIndex, info.HitMaskLevel);
				if (info.DealMaskLevel > 0)
					m_creature.DealMaskCondition.ChangeLevel(info.DealMaskIndex, info.DealMaskLevel);
			}
		}

		public void EndHitAndDealMasks()
		{
			// Without the flag, ending masks that were never started would reset levels owned by
			// someone else.
			if (!m_masksStarted)
				return;
			m_masksStarted = false;
			foreach (Entry entry in m_entries)
			{
				OptionTableInfo info = entry.m_info;
				if (info.HitMaskLevel > 0)
					m_creature.HitMaskCondition.ResetLevel(info.HitMaskIndex);
				if (info.DealMaskLevel > 0)
					m_creature.DealMaskCondition.ResetLevel(info.DealMaskIndex);
			}
		}

		/// <summary>Options have no effects of their own to show; the flag is kept for later ones.</summary>
		public void HideEffect(bool hide)
		{
			m_hideEffect = hide;
		}
	}
}
