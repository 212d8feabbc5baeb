namespace Assets.Script.Engine
{
	/// <summary>
	/// A pair whose values can be changed in place, e.g. a counter kept next to its owner.
	/// </summary>
	public class Tuple<T1, T2>
	{
		public T1 Value1;
		public T2 Value2;

		public Tuple(T1 value1, T2 value2)
		{
			Value1 = value1;
			Value2 = value2;
		}
	}
}
