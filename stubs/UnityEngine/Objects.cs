// Stand-in for the Unity engine's scene objects: GameObjects hold real components, found by name
// and type; cameras, textures, meshes and materials keep the values they are given and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// A GameObject copy here gets only the original's name and a new Transform at position;
		/// rotation is ignored and no other components come along. Any other Object comes back as
		/// itself. Unity copies the whole object with its components and adds "(Clone)" to the
		/// name.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject;
			if (src == null)
			{
				return original;
			}
			GameObject copy = new GameObject(src.name);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// This body is empty, so the object stays in GameObject.All with its components. Unity
		/// destroys it after the current frame's update.
		/// </summary>
		public static void Destroy(Object obj)
		{
		}
	}

	public class GameObject : Object
	{
		private static readonly List<GameObject> s_Scene = new List<GameObject>();
		private readonly List<Component> m_Components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			s_Scene.Add(this);
		}

		/// <summary>Every GameObject made so far, in the order made (for the host).</summary>
		public static IReadOnlyList<GameObject> All { get { return s_Scene; } }

		/// <summary>The components on this object, in the order added (for the host).</summary>
		public IReadOnlyList<Component> Components { get { return m_Components; } }

		public static GameObject Find(string name)
		{
			return s_Scene.Find(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_Components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return null;
		}

		private void Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float orthographicSize = 5.0f;
		public Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		public RenderTexture targetTexture;
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2,
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum MeshTopology
	{
		Triangles = 0,
		Quads = 2,
		Lines = 3,
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Color[] m_Colors = new Color[0];
		private Vector2[] m_Uv = new Vector2[0];
		private int[] m_Indices = new int[0];

		// Unity hands out copies of the mesh's arrays and takes copies of what is assigned;
		// null clears an array.
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = Copy(value); } }

		public void SetVertices(List<Vector3> inVertices) { m_Vertices = inVertices.ToArray(); }
		public void SetColors(List<Color> inColors) { m_Colors = inColors.ToArray(); }
		/// <summary>
		/// The channel is ignored here, so every call fills the one uv array; Unity keeps separate
		/// UVs per channel.
		/// </summary>
		public void SetUVs(int channel, List<Vector2> uvs) { m_Uv = uvs.ToArray(); }
		/// <summary>
		/// Topology and submesh are ignored here, so one index array serves every submesh; Unity
		/// keeps them per submesh.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { m_Indices = Copy(indices); }
		public int[] GetIndices(int submesh) { return (int[])m_Indices.Clone(); }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Colors = new Color[0];
			m_Uv = new Vector2[0];
			m_Indices = new int[0];
		}

		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}

		private static T[] Copy<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
		/// it can't find.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public bool SetPass(int pass)
		{
			return true;
		}

		public void SetTexture(string name, Texture value)
		{
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
		}
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
		{
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}
}
