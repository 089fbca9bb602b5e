// Stand-in for the Unity engine (UnityEngine): renderers, materials, meshes and textures as data holders. Nothing renders.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	// A blank placeholder: no pixels are kept.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Mesh : Object
	{
		public Bounds bounds;
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv1 = new Vector2[0];
	}

	// The properties a shader would have are kept by name.
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Vector2 mainTextureOffset;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color color;
			return colors.TryGetValue(propertyName, out color) ? color : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		// A property is there once it has been set.
		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int lightmapIndex = -1;
		public Material[] materials = { new Material() };

		public Material material
		{
			// Gives the first material as it is, even when shared, for instance with a clone made
			// by Instantiate; Unity's getter makes this renderer its own copy of a shared
			// material.
			get { return materials[0]; }
			set { materials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh = new Mesh();
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Light : Behaviour
	{
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
		{
		}

		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation)
		{
		}
	}
}
