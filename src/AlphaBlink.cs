/*
 * Fades this object's alpha with iTween to a random value between minAlpha and maxAlpha. Each
 * fade's oncomplete callback starts the next fade, so the blinking repeats, while StopBlink fades
 * to noBlinkAlpha instead.
 */
using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]
public class AlphaBlink : MonoBehaviour {
	
	[Range(0, 1)]public float noBlinkAlpha = 0.0f;
	[Range(0, 1)]public float maxAlpha = 1.0f;
	[Range(0, 1)]public float minAlpha = 0.2f;
	
	public float fadeTime = 0.5f;
	
	public bool blinkOnStart = true;
	
    void Awake () 
	{
		if(blinkOnStart) 
			StartBlink();
		else
			StopBlink(true);
    }
	
	public void StartBlink() 
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha",Random.Range(minAlpha, maxAlpha), "time", fadeTime, "easetype", iTween.EaseType.linear, "oncomplete", "StartBlink"));
	}
	
	public void StopBlink(bool instant = false) 
	{
		// With instant true the fade time is zero, which Awake uses to set the resting alpha at
		// once.
		iTween.FadeTo(gameObject, iTween.Hash("alpha",noBlinkAlpha, "time", (instant) ? 0 : fadeTime, "easetype", iTween.EaseType.linear));
	}
	
	void OnDrawGizmos() 
    {
		Gizmos.color = Color.grey;
        Gizmos.DrawWireCube(transform.position, Vector3.one);
    }
}
