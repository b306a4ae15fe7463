// Stand-in for Unity's Renderer, MeshRenderer, Material, MeshFilter, Mesh, LineRenderer, Texture and Texture2D (headless: state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _mat;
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
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		internal int _w, _h;
		public virtual int width { get { return _w; } }
		public virtual int height { get { return _h; } }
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
			if(colors == null || colors.Length != _pixels.Length) throw new ArgumentException("SetPixels: the colours must number width times height");
			Array.Copy(colors, _pixels, _pixels.Length);
		}
		public void Apply() { }
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>(), _scales = new Dictionary<string, Vector2>();
		public Material() { name = "New Material"; }
		public Material(Material source)
		{
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string prop) { Color c; return _colors.TryGetValue(prop, out c) ? c : Color.white; }
		public void SetColor(string prop, Color c) { _colors[prop] = c; }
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
		public Mesh() { }
		internal Mesh(Mesh m) { name = m.name + " Instance"; _vertices = m._vertices; _colors = m._colors; }
		// The arrays are copied in and out, as in Unity.
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		// Colours must match the vertex count (or be empty); another length is refused.
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { if(value == null || value.Length == 0) _colors = new Color[0]; else if(value.Length == _vertices.Length) _colors = (Color[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh sharedMesh { set { _mesh = value; } }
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
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];
		public bool useWorldSpace = true;
		// A fresh array each time, so a clone never shares its points with the original.
		public void SetVertexCount(int count)
		{
			Vector3[] p = new Vector3[Math.Max(0, count)];
			Array.Copy(_positions, p, Math.Min(p.Length, _positions.Length));
			_positions = p;
		}
		// An index outside the vertex count is ignored (Unity logs an error and draws nothing new).
		public void SetPosition(int index, Vector3 position) { if(index >= 0 && index < _positions.Length) _positions[index] = position; }
		// Read access for the host and tests.
		public int vertexCount { get { return _positions.Length; } }
		public Vector3 GetPosition(int index) { return _positions[index]; }
	}
}
