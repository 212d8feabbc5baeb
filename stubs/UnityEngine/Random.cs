// Stand-in for the Unity engine: Random, uniform random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_random = new System.Random();

		/// <summary>min inclusive, max inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}

		/// <summary>min inclusive, max exclusive (min when they are equal).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}
	}
}
