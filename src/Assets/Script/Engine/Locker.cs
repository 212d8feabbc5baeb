using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>A lock held as long as any handle taken from it is not given back.</summary>
	public class Locker
	{
		private readonly List<Handle> m_handles = new List<Handle>();

		public Handle Lock()
		{
			var handle = new Handle();
			m_handles.Add(handle);
			return handle;
		}

		public void Unlock(Handle handle)
		{
			m_handles.Remove(handle);
		}

		public bool IsLocked
		{
			get { return m_handles.Count > 0; }
		}
	}
}
