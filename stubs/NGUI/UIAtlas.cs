// Stand-in for the UI plug-in's UIAtlas (a sprite atlas; blank here, it only keeps its replacement).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// Widgets that use this atlas draw with the replacement instead when it is set.
	public UIAtlas replacement;
}
