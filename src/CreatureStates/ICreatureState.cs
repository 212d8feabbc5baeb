using Assets.Script.Engine;

namespace CreatureStates
{
	/// <summary>
	/// One state of a creature, run by its CreatureStateManager: Start once, Update every frame
	/// until Finished or replaced by a state of equal or higher Priority, then End once.
	/// </summary>
	public interface ICreatureState
	{
		CreatureStateType Type { get; }

		int Priority { get; }

		bool Finished { get; }

		/// <summary>
		/// Whether the creature may be warped while in this state.
		/// </summary>
		bool CanWarp { get; }

		void Start();

		void Update();

		void End();
	}
}
