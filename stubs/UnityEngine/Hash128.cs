// Stand-in for the Unity engine: Hash128, a 128-bit hash written as 32 hex digits.
using System;

namespace UnityEngine
{
	public struct Hash128
	{
		readonly string m_hex;

		Hash128(string hex)
		{
			m_hex = hex;
		}

		/// <summary>Reads up to 32 hex digits; anything else gives the zero hash.</summary>
		public static Hash128 Parse(string hashString)
		{
			string hex = (hashString ?? "").Trim().ToLowerInvariant();
			if (hex.Length > 32)
				hex = hex.Substring(0, 32);
			foreach (char c in hex)
				if (Uri.IsHexDigit(c) == false)
					return new Hash128(null);
			return new Hash128(hex.PadRight(32, '0'));
		}

		public static bool operator ==(Hash128 a, Hash128 b)
		{
			return a.ToString() == b.ToString();
		}

		public static bool operator !=(Hash128 a, Hash128 b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Hash128 && this == (Hash128)obj;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string ToString()
		{
			return m_hex ?? new string('0', 32);
		}
	}
}
