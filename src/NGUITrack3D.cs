/*
 * Keeps this object over the target's screen position, converted into local UI coordinates
 * nguiSize across.
 */
using UnityEngine;

public class NGUITrack3D : MonoBehaviour {
	public Transform target;
	public Vector2 nguiSize = new Vector2(768,1024);

	void LateUpdate () {
		if (target && target.gameObject.activeSelf) {
			var p = Camera.mainCamera.WorldToScreenPoint(target.position);
			var x = p.x / Screen.width; 
			var y = p.y / Screen.height;
			
			// A screen fraction of 0.5 maps to 0, and a fraction of 0 maps to -384 for a width of
			// 768.
			p.x = nguiSize.x*x - nguiSize.x*0.5f;
			p.y = nguiSize.y*y - nguiSize.y*0.5f;
			p.z = 0;
			transform.localPosition = p;
		}
	}
	
}
