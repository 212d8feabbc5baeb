namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A weapon blow carried by the archmage's orb: it rides the weapon bone like a melee deal
	/// but counts as a ranged hit.
	/// </summary>
	public class MeleeOrbDeal : MeleeDeal
	{
		public MeleeOrbDeal(DealDefineScript owner, float maintainTime, bool keepMaintainTime, bool meleeMultiHit, float dealInterval)
			: base(owner, maintainTime, keepMaintainTime, meleeMultiHit, dealInterval)
		{
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
