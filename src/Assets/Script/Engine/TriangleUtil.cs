namespace Assets.Script.Engine
{
	/// <summary>Triangle tests against boundaries.</summary>
	public static class TriangleUtil
	{
		/// <summary>Where a triangle lies against a boundary.</summary>
		public enum Intersect
		{
			Outside,
			Inside,
			Cross
		}
	}
}
