/*
 * Paints every vertex of the mesh filter's mesh with setColor. In play mode it does so once in
 * Start and then disables itself, while in edit mode it repaints only when updateColorNow is
 * ticked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeVertexColor : MonoBehaviour 
{
	public bool updateColorNow = false;

	public MeshFilter meshFilter;
	public Color setColor = Color.grey;

	Color? _lastSetColor = null;
	
	// Use this for initialization
	void Start () {
		// Only run the script once for performance gains
		if(Application.isPlaying) 
		{
			UpdateColor();
			this.enabled = false;
		}
	}

    // Update is called once per frame
    void Update () {
		if(Application.isPlaying || updateColorNow) 
		{
			UpdateColor();
			updateColorNow = false;
		}
	}

	void UpdateColor () 
	{
		// The nullable last colour starts null, so the first call always differs from it; later
		// calls do nothing while the colour is unchanged.
		if(meshFilter && setColor != _lastSetColor) 
		{
			Color[] colors = null;
			try 
			{
				colors = new Color[meshFilter.mesh.vertices.Length];
			}
			catch 
			{
				
			}
			
			if(colors != null) 
			{		
				for ( int i = 0 ; i < colors.Length ; i++ ) {
					colors[i] = setColor;
				}
				
				if(colors.Length > 0) 
				{
					meshFilter.mesh.colors = colors;
					_lastSetColor = setColor;
				}
			}
		}
	}
}
