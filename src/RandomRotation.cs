/*
 * Gives the object a random local rotation at Start on the chosen axes, optionally snapped to
 * multiples of lockToAngle.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	public bool rotateX;
	public bool rotateY = true;
	public bool rotateZ;
	public int lockToAngle = 90;
	
	// Use this for initialization
	public void Start () {
		randomlyRotate();
	}
	
	public void randomlyRotate() {
		int randX = rotateX ? randomRotation() : 0;
		int randY = rotateY ? randomRotation() : 0;
		int randZ = rotateZ ? randomRotation() : 0;

		transform.localRotation = Quaternion.Euler(randX,randY,randZ);
	}

	private int randomRotation() {
		// Integer division rounds down, so a roll of 300 with lockToAngle 90 gives 270.
		if(lockToAngle > 0)
			return Mathf.RoundToInt(Random.Range(0,360)/lockToAngle) * lockToAngle;
		else
			return Mathf.RoundToInt(Random.Range(0,360));

	}
}
