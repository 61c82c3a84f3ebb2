// Stand-in for Unity's Random (engine absent here): a System.Random that seed reseeds.
namespace UnityEngine
{
	public static class Random
	{
		static int _seed = System.Environment.TickCount;
		static System.Random rng = new System.Random(_seed);

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		public static float value { get { return (float)rng.NextDouble(); } }

		// Max excluded; max <= min gives min.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
	}
}
