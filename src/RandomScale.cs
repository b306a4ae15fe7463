using UnityEngine;

public class RandomScale : MonoBehaviour {

	public Vector3 minScale = Vector3.zero;
	public Vector3 maxScale = Vector3.one;
	public bool maintainAspect = true;

	/// <summary>
	/// Runs on every enable, so a reused object gets a new scale each time.
	/// </summary>
	void OnEnable () {
		var scale = Vector3.one;
		if(maintainAspect) {
			scale.x = Random.Range(minScale.x, maxScale.x);
			
			// With min 0 and max 2 on x, x = 1 gives 0.5, so a y range of 1 to 5 gives y = 3.
			var scaleMultiplier = (scale.x - minScale.x) / (maxScale.x - minScale.x);
			scale.y = minScale.y + (maxScale.y - minScale.y) * scaleMultiplier;
			scale.z = minScale.z + (maxScale.z - minScale.z) * scaleMultiplier;
			
		} else {
			scale.x = Random.Range(minScale.x, maxScale.x);
			scale.y = Random.Range(minScale.y, maxScale.y);
			scale.z = Random.Range(minScale.z, maxScale.z);
		}
		
		transform.localScale = scale;
	}
}
