// Stand-in for the standard-assets image effect VortexEffect (headless: keeps its settings, draws nothing).
using UnityEngine;

public class VortexEffect : MonoBehaviour {
	public Vector2 radius = new Vector2(0.4f, 0.4f);
	public float angle = 50f;
	public Vector2 center = new Vector2(0.5f, 0.5f);
}
