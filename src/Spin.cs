/*
 * Spins the object continuously about one local axis, optionally starting from a random angle; any
 * axis value other than x or z spins about y.
 */
using UnityEngine;

public class Spin : MonoBehaviour {

	public enum Axis { x, y, z };
	
	public float speed = 25f;
	public Axis rotationAxis = Axis.y;
	public bool randomStartingRotation = true;
	[HideInInspector]
	public float multiplier = 1f;

	// Use this for initialization
	public void Start () {
		// The integer roll gives a start angle from 0 to 359 degrees.
		if(randomStartingRotation) rotate(Random.Range(0,360));
	}
	
	// Update is called once per frame
	public void Update () {
		// Degrees per second; multiplier is hidden from the Inspector so code can scale the speed.
		rotate(Time.deltaTime * (speed * multiplier));
	}

	private void rotate(float amount) {
		Vector3 rot;
		switch (rotationAxis) {
			case Axis.x:
				rot = new Vector3(amount,0f,0f);
				break;
			case Axis.z:
				rot = new Vector3(0f,0f,amount);
				break;
			default:
				rot = new Vector3(0f,amount,0f);
				break;
		}
		transform.Rotate(rot);
	}
}
