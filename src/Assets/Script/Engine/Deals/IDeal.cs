namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// The behaviour of one kind of deal: how it moves and lives, which targets it may hit and
	/// when, and what a hit does. DealDefineScript drives it and resolves the damage.
	/// </summary>
	public interface IDeal
	{
		void Update();

		void LateUpdate();

		void FixedUpdate();

		bool CanHit(CreatureScript target);

		/// <summary>Records the hit; a distance result replaces the deal's default result.</summary>
		void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance);

		bool CanDamage();

		bool IsLongRange { get; }

		void OnAvoid(CreatureScript target);

		/// <summary>Whether staying inside the deal keeps hitting.</summary>
		bool CanHitOnTriggerStay { get; }

		void OnDestroy();
	}
}
