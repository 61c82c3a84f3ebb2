// Stand-in for Unity's Resources (engine absent here): there are no packed assets, so Load finds nothing.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return null; }
		public static Object Load(string path, System.Type type) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }

		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
	}
}
