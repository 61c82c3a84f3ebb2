// Stand-in for Unity's Screen (device absent here): a fixed size that the host may set.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}
}
