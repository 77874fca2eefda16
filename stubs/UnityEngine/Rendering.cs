// Stand-ins for Unity's cameras, renderers, materials, textures and text meshes. Nothing is drawn:
// they keep what they are given, and the camera maps screen points to rays by a plain projection.
// Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}
	}

	/// <summary>
	/// Keeps its size; Camera.RenderToCubemap counts the renders made into it.
	/// </summary>
	public class Cubemap : Texture
	{
		public int renderCount { get; internal set; }

		public Cubemap(int size, TextureFormat format, bool mipmap)
		{
			width = size;
			height = size;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	/// <summary>
	/// Keeps its colours and textures by property name; color is "_Color" and mainTexture is
	/// "_MainTex".
	/// </summary>
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = string.Empty; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName); }
	}

	/// <summary>
	/// Reading material or materials gives this renderer its own copies of the shared materials,
	/// once, as the engine does.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField] Material[] shared = new Material[0];
		[SerializeField] bool enabledValue = true;
		bool instanced;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = false; }
		}

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++)
					{
						if (shared[i] != null) shared[i] = new Material(shared[i]);
					}
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}

		public Material material
		{
			get
			{
				Material[] all = materials;
				return all.Length > 0 ? all[0] : null;
			}
			set { sharedMaterial = value; }
		}

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>
	/// A plain projection along the camera's forward: a screen pixel is 2 * orthographicSize /
	/// Screen.height units wide, and the screen's middle lies on the camera's axis.
	/// WorldToScreenPoint is ScreenPointToRay's inverse.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float k = UnitsPerPixel;
			Vector3 origin = transform.position + transform.right * ((position.x - Screen.width / 2f) * k) + transform.up * ((position.y - Screen.height / 2f) * k);
			return new Ray(origin, transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float k = UnitsPerPixel;
			return new Vector3(Vector3.Dot(d, transform.right) / k + Screen.width / 2f, Vector3.Dot(d, transform.up) / k + Screen.height / 2f, Vector3.Dot(d, transform.forward));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ScreenPointToRay(position).GetPoint(position.z);
		}

		/// <summary>
		/// Nothing is drawn; the cubemap counts the render.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap)
		{
			cubemap.renderCount++;
			return true;
		}
	}
}
