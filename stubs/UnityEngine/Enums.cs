// Stand-in for Unity's SendMessageOptions and Space enums (engine absent here).
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
}
