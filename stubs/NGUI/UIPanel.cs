// Stand-in for the UI plug-in's UIPanel (a clipping panel; headless, the clip range is kept).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Clip centre (x, y) and size (z, w).
	public Vector4 clipRange;

	// Redraws the panel's widgets; nothing is drawn here.
	public void Refresh()
	{
	}
}
