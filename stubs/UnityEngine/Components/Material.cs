// Stand-in for Unity's Material, Shader and textures (engine absent here): hold names, colours, sizes and image bytes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
}
