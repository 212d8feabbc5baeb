using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A stop several parties may ask for at once (user control, battle, damage, marks): it holds
	/// while any lock handed out by LockHalt is still locked.
	/// </summary>
	public class HaltCounter
	{
		private readonly HashSet<Handle> m_locks = new HashSet<Handle>();

		public bool Halt
		{
			get { return m_locks.Count > 0; }
		}

		public Handle LockHalt()
		{
			Handle handle = new Handle();
			m_locks.Add(handle);
			return handle;
		}

		public void UnlockHalt(Handle handle)
		{
			if (handle != null)
			{
				m_locks.Remove(handle);
			}
		}
	}
}
