// Stand-in for Unity's renderers and mesh filters (engine absent here): hold materials and meshes, draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new Material[] { value }; instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value != null ? (Material[])value.Clone() : new Material[0]; instanced = false; }
		}
		// As in Unity, reading material(s) gives this renderer its own copies.
		public Material[] materials
		{
			get
			{
				if (!instanced) { for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]); instanced = true; }
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; instanced = true; }
		}
		public Material material
		{
			// Copies every slot through materials, where Unity's material getter instances only
			// the first one.
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool instanced;

		public Mesh mesh
		{
			get
			{
				if (!instanced) { sharedMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh(); instanced = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; instanced = true; }
		}
	}
}
