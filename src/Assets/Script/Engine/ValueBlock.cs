using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>
	/// One stat value built from a base, flat additions and percentage additions. Values are kept
	/// in raw units of 1/100 (a percent stat of 15% is raw 1500, a speed of 1.0 is raw 100), and
	/// percentage additions are in 1/10000 (man) units on top of 10000. Every addition returns a
	/// handle that takes it off again.
	/// </summary>
	public class ValueBlock
	{
		private class Entry : IAttachValueHandle
		{
			private readonly List<Entry> m_owner;
			public readonly long m_raw;

			public Entry(List<Entry> owner, long raw)
			{
				m_owner = owner;
				m_raw = raw;
				m_owner.Add(this);
			}

			public void Dispose()
			{
				m_owner.Remove(this);
			}
		}

		private readonly System.Func<long> m_baseSource;
		private long? m_stackedBase;
		private readonly List<Entry> m_appends = new List<Entry>();
		private readonly List<Entry> m_percents = new List<Entry>();

		public ValueBlock()
		{
		}

		public ValueBlock(long baseRaw)
		{
			m_baseSource = () => baseRaw;
		}

		/// <summary>
		/// The base follows the given source (whole units) until a StackBase call replaces it.
		/// </summary>
		public ValueBlock(System.Func<long> baseSourceInUnits)
		{
			m_baseSource = () => baseSourceInUnits() * 100;
		}

		private long BaseRaw
		{
			get
			{
				if (m_stackedBase.HasValue)
					return m_stackedBase.Value;
				return m_baseSource != null ? m_baseSource() : 0;
			}
		}

		private static long Sum(List<Entry> entries)
		{
			long sum = 0;
			for (int i = 0; i < entries.Count; i++)
				sum += entries[i].m_raw;
			return sum;
		}

		/// <summary>Base plus flat additions, before percentages.</summary>
		public long AppendRaw
		{
			get { return BaseRaw + Sum(m_appends); }
		}

		/// <summary>10000 plus every percentage addition.</summary>
		public long PercentRaw
		{
			get { return 10000 + Sum(m_percents); }
		}

		public long Raw
		{
			get { return AppendRaw * PercentRaw / 10000; }
		}

		public float Float
		{
			get { return Raw / 100f; }
		}

		public int Int
		{
			get { return (int)(Raw / 100); }
		}

		public int AppendInt
		{
			get { return (int)(AppendRaw / 100); }
		}

		public int TotalManPercent
		{
			get { return (int)PercentRaw; }
		}

		public IAttachValueHandle AddRawAppend(long raw)
		{
			return new Entry(m_appends, raw);
		}

		public IAttachValueHandle AddFloatAppend(float value)
		{
			return new Entry(m_appends, (long)System.Math.Round(value * 100));
		}

		public IAttachValueHandle AddIntAppend(int value)
		{
			return new Entry(m_appends, value * 100L);
		}

		/// <summary>Adds a percentage in 1/10000 units (1500 is +15%).</summary>
		public IAttachValueHandle AddManPercent(int manPercent)
		{
			return new Entry(m_percents, manPercent);
		}

		/// <summary>Adds a percentage in whole percent (15 is +15%).</summary>
		public IAttachValueHandle AddIntPercent(int percent)
		{
			return new Entry(m_percents, percent * 100L);
		}

		private class StackedBaseHandle : IAttachValueHandle
		{
			private readonly ValueBlock m_owner;
			private readonly long? m_previous;
			private readonly long m_value;

			public StackedBaseHandle(ValueBlock owner, long value)
			{
				m_owner = owner;
				m_previous = owner.m_stackedBase;
				m_value = value;
				owner.m_stackedBase = value;
			}

			/// <summary>Puts the previous base back, unless another base replaced this one since.</summary>
			public void Dispose()
			{
				if (m_owner.m_stackedBase == m_value)
					m_owner.m_stackedBase = m_previous;
			}
		}

		/// <summary>Replaces the base with a whole value, keeping the additions; disposing the handle puts the old base back.</summary>
		public IAttachValueHandle StackIntBase(int value)
		{
			return new StackedBaseHandle(this, value * 100L);
		}

		public IAttachValueHandle StackFloatBase(float value)
		{
			return new StackedBaseHandle(this, (long)System.Math.Round(value * 100));
		}

		/// <summary>Drops every addition and makes the value exactly the given one.</summary>
		public void StackIntOverlap(int value)
		{
			Clear();
			StackIntBase(value);
		}

		/// <summary>Drops every addition and any replaced base, so the value is its source again.</summary>
		public void Clear()
		{
			m_stackedBase = null;
			m_appends.Clear();
			m_percents.Clear();
		}

		/// <summary>value * Raw / 10000: the share of value that this percent stat gives.</summary>
		public int RateInt(int value)
		{
			return (int)(value * Raw / 10000);
		}

		public int RateInt(ValueBlock value)
		{
			return RateInt(value.Int);
		}

		public long RateLong(long value)
		{
			return value * Raw / 10000;
		}

		public float RateFloat(float value)
		{
			return value * Raw / 10000f;
		}

		public string FloatString(long offsetRaw)
		{
			return ToFloatString(Raw + offsetRaw);
		}

		public string IntString(long offsetRaw)
		{
			return ((Raw + offsetRaw) / 100).ToString("##,##0");
		}

		/// <summary>A raw value shown in whole units with up to two decimals (1550 is "15.5").</summary>
		public static string ToFloatString(long raw)
		{
			return (raw / 100f).ToString("0.##");
		}

		public override string ToString()
		{
			return FloatString(0);
		}
	}
}
