namespace Assets.Script
{
	/// <summary>
	/// 모든 game mode 가 상속받아야 하는 구현 object
	/// </summary>
    public interface IGameMode
	{
        bool IsFailed();

		/// <summary>
		/// isHost tells the mode whether this instance is the host.
		/// </summary>
		void SetCore( bool isHost );
	}
}   //  namespace Assets.Script
