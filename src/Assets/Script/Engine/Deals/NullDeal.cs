namespace Assets.Script.Engine.Deals
{
	/// <summary>A deal that lives but never hits, for melee deals without their weapon bone.</summary>
	public class NullDeal : IDeal
	{
		public void Update()
		{
		}

		public void LateUpdate()
		{
		}

		public void FixedUpdate()
		{
		}

		public bool CanHit(CreatureScript target)
		{
			return false;
		}

		public void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			dealResultOnHitWithDistance = null;
		}

		public bool CanDamage()
		{
			return false;
		}

		public bool IsLongRange
		{
			get { return false; }
		}

		public void OnAvoid(CreatureScript target)
		{
		}

		public bool CanHitOnTriggerStay
		{
			get { return false; }
		}

		public void OnDestroy()
		{
		}
	}
}
