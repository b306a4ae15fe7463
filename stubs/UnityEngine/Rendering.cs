// Stand-in for Unity's Renderer, MeshRenderer, Material, MeshFilter, Mesh, LineRenderer, Texture and Texture2D (headless: state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _mat;
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isVisible { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return _mat; } set { _mat = value; } }
		// As in Unity, the first read gives this renderer its own copy of a shared material.
		public Material material
		{
			get
			{
				if(_mat == null) _mat = new Material();
				else if(_mat.owner != this) _mat = new Material(_mat) { name = _mat.name + " (Instance)" };
				_mat.owner = this;
				return _mat;
			}
			set { _mat = value; if(value != null) value.owner = this; }
		}
		public Material[] sharedMaterials { get { return _mat == null ? new Material[0] : new[] { _mat }; } set { _mat = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		internal int _w, _h;
		public virtual int width { get { return _w; } set { _w = value; } }
		public virtual int height { get { return _h; } set { _h = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		public Texture2D(int width, int height)
		{
			_w = width; _h = height;
			_pixels = new Color[width * height];
			for(int i = 0; i < _pixels.Length; i++) _pixels[i] = Color.white;
		}
		// A copy, row by row from the bottom left.
		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors)
		{
			if(colors == null || colors.Length != _pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, _pixels, _pixels.Length);
		}
		public Color GetPixel(int x, int y) { return _pixels[Mathf.Clamp(y, 0, _h - 1) * _w + Mathf.Clamp(x, 0, _w - 1)]; }
		public void SetPixel(int x, int y, Color c) { if(x >= 0 && y >= 0 && x < _w && y < _h) _pixels[y * _w + x] = c; }
		public void Apply() { }
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>(), _scales = new Dictionary<string, Vector2>();
		public Material() { name = "New Material"; }
		public Material(Material source)
		{
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string prop) { Color c; return _colors.TryGetValue(prop, out c) ? c : Color.white; }
		public void SetColor(string prop, Color c) { _colors[prop] = c; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Texture GetTexture(string prop) { Texture t; return _textures.TryGetValue(prop, out t) ? t : null; }
		public void SetTexture(string prop, Texture t) { _textures[prop] = t; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 GetTextureOffset(string prop) { Vector2 v; return _offsets.TryGetValue(prop, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string prop, Vector2 v) { _offsets[prop] = v; }
		public Vector2 GetTextureScale(string prop) { Vector2 v; return _scales.TryGetValue(prop, out v) ? v : Vector2.one; }
		public void SetTextureScale(string prop, Vector2 v) { _scales[prop] = v; }
	}

	public class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] _vertices = new Vector3[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		Vector2[] _uv = new Vector2[0];
		public Mesh() { }
		internal Mesh(Mesh m) { name = m.name + " Instance"; _vertices = m._vertices; _colors = m._colors; _triangles = m._triangles; _uv = m._uv; }
		// The arrays are copied in and out, as in Unity.
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public int vertexCount { get { return _vertices.Length; } }
		// Colours must match the vertex count (or be empty); another length is refused.
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { if(value == null || value.Length == 0) _colors = new Color[0]; else if(value.Length == _vertices.Length) _colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = value == null ? new int[0] : (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public void Clear() { _vertices = new Vector3[0]; _colors = new Color[0]; _triangles = new int[0]; _uv = new Vector2[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }
		// As in Unity, the first read gives this filter its own copy of a shared mesh.
		public Mesh mesh
		{
			get
			{
				if(_mesh == null) _mesh = new Mesh();
				else if(_mesh.owner != this) _mesh = new Mesh(_mesh);
				_mesh.owner = this;
				return _mesh;
			}
			set { _mesh = value; if(value != null) value.owner = this; }
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];
		public bool useWorldSpace = true;
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		// A fresh array each time, so a clone never shares its points with the original.
		public void SetVertexCount(int count)
		{
			Vector3[] p = new Vector3[Math.Max(0, count)];
			Array.Copy(_positions, p, Math.Min(p.Length, _positions.Length));
			_positions = p;
		}
		// An index outside the vertex count is ignored (Unity logs an error and draws nothing new).
		public void SetPosition(int index, Vector3 position) { if(index >= 0 && index < _positions.Length) _positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		// Read access for the host and tests.
		public int vertexCount { get { return _positions.Length; } }
		public Vector3 GetPosition(int index) { return _positions[index]; }
		public Vector3[] positions { get { return (Vector3[])_positions.Clone(); } }
	}
}
