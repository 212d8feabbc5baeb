using System;
using System.Collections.Generic;

namespace Assets.Script.Cripto
{
	/// <summary>
	/// The secure memory's watch list: read-only objects with the check hash they had when
	/// registered (kept mixed with a key). An auto-checked object is checked once, then dropped.
	/// </summary>
	public class cflSecureMem_inner : IDisposable
	{
		private class Watched
		{
			public uint m_keyedHash;
			public bool m_auto;
		}

		private readonly FLRandom m_random;
		private readonly uint m_key;
		private readonly Dictionary<IFLSCustom, Watched> m_readOnly = new Dictionary<IFLSCustom, Watched>();
		private readonly HashSet<IFLSCustom> m_hacked = new HashSet<IFLSCustom>();
		private int m_hackCount;

		public cflSecureMem_inner(FLRandom random)
		{
			m_random = random;
			m_key = random.Next();
		}

		public void RegisterRo(IFLSCustom fo, bool isAuto)
		{
			m_readOnly[fo] = new Watched { m_keyedHash = fo.GetCheckHash() ^ m_key, m_auto = isAuto };
		}

		public void UnregisterRo(IFLSCustom fo)
		{
			m_readOnly.Remove(fo);
			m_hacked.Remove(fo);
		}

		public bool IsHackSafe(IFLSCustom fo)
		{
			Watched watched;
			if (m_hacked.Contains(fo))
			{
				return false;
			}
			return !m_readOnly.TryGetValue(fo, out watched) || (fo.GetCheckHash() ^ m_key) == watched.m_keyedHash;
		}

		/// <summary>
		/// The number of tamperings found: those reported by OnHacked, and, with checkRo, the
		/// read-only objects whose hash changed.
		/// </summary>
		public int CheckHack(bool checkRo)
		{
			if (checkRo)
			{
				List<IFLSCustom> checkedOnce = new List<IFLSCustom>();
				foreach (KeyValuePair<IFLSCustom, Watched> pair in m_readOnly)
				{
					if ((pair.Key.GetCheckHash() ^ m_key) != pair.Value.m_keyedHash && m_hacked.Add(pair.Key))
					{
						++m_hackCount;
					}
					if (pair.Value.m_auto)
					{
						checkedOnce.Add(pair.Key);
					}
				}
				checkedOnce.ForEach(fo => m_readOnly.Remove(fo));
			}
			return m_hackCount;
		}

		public void OnHacked(EHackType hackType)
		{
			++m_hackCount;
		}

		public void Dispose()
		{
			m_readOnly.Clear();
			m_hacked.Clear();
			m_hackCount = 0;
		}
	}
}
