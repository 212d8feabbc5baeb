namespace Assets.Script.Engine
{
	/// <summary>
	/// A halt that holds while any handle taken from it is not given back. Besides user control, the
	/// engine's battle, damage, character mark and speech bubble halts and the camera's quake stop are ones.
	/// </summary>
	public class UserControlHalt
	{
		private readonly Locker m_locker = new Locker();

		public Handle LockHalt()
		{
			return m_locker.Lock();
		}

		public void UnlockHalt(Handle handle)
		{
			m_locker.Unlock(handle);
		}

		public bool Halt
		{
			get { return m_locker.IsLocked; }
		}
	}
}
