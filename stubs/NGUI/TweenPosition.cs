// Stand-in for the UI plug-in's TweenPosition (moves localPosition from -> to over duration while enabled).
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	// 0 at from, 1 at to.
	float factor;
	bool forward = true;

	public void Reset()
	{
		factor = 0f;
		transform.localPosition = from;
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		transform.localPosition = Vector3.Lerp(from, to, factor);
		// Played once: the tween stops at its end.
		if (forward ? factor >= 1f : factor <= 0f) enabled = false;
	}
}
