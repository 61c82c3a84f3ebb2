// Stand-in for Unity's Mesh and CombineInstance (engine absent here): vertex and triangle lists; CombineMeshes merges them.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Plain fields here: Unity's vertices and triangles getters hand out copies, these arrays
		/// are the mesh's own.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public int vertexCount { get { return vertices.Length; } }

		internal Mesh Copy() { return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone() }; }

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = v.Count;
				foreach (Vector3 p in ci.mesh.vertices) v.Add(useMatrices ? ci.transform.MultiplyPoint3x4(p) : p);
				foreach (int i in ci.mesh.triangles) t.Add(i + offset);
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}
}
