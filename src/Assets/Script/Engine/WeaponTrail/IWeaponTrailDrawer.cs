namespace Assets.Script.Engine.WeaponTrail
{
	/// <summary>Draws the trail of one weapon bone.</summary>
	public interface IWeaponTrailDrawer
	{
		void Hide(bool hide);
	}
}
