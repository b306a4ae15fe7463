/*
 * Records the starting pose at Start, then repeatedly tweens the object through iTween to a random
 * position and rotation within plus or minus positionWiggle and rotationWiggle of that pose. Each
 * target is offset from the stored start rather than the current pose, so the object stays near
 * where it began. The coroutine restarts itself after changeTime seconds.
 */
using System.Collections;
using UnityEngine;

public class Wiggle : MonoBehaviour {
	public bool useWorldPosition = true;
	public Vector3 positionWiggle = Vector3.zero;
	public Vector3 rotationWiggle = Vector3.zero;
	public float changeTime = 10f;
	public float moveTime = 10f;
	public iTween.EaseType moveEase = iTween.EaseType.easeInOutQuad;

	private Vector3 _startPosition = Vector3.zero;
	private Vector3 _startRotation = Vector3.zero;

	void Start() {
		_startPosition = useWorldPosition ? transform.position : transform.localPosition;
		_startRotation = useWorldPosition ? transform.rotation.eulerAngles : transform.localRotation.eulerAngles;
		
		StartCoroutine(randomWiggle());
	}

	private IEnumerator randomWiggle() {
		var position = _startPosition;
		position.x += Random.Range(-positionWiggle.x,positionWiggle.x);
		position.y += Random.Range(-positionWiggle.y,positionWiggle.y);
		position.z += Random.Range(-positionWiggle.z,positionWiggle.z);

		// islocal is the inverse of useWorldPosition, so the tween uses the same space the start
		// pose was read in.
		iTween.MoveTo(gameObject, iTween.Hash("position",position, "islocal", useWorldPosition ? false : true, "time", moveTime, "easetype", moveEase));

		var rotation = _startRotation;
		rotation.x += Random.Range(-rotationWiggle.x,rotationWiggle.x);
		rotation.y += Random.Range(-rotationWiggle.y,rotationWiggle.y);
		rotation.z += Random.Range(-rotationWiggle.z,rotationWiggle.z);

		iTween.RotateTo(gameObject, iTween.Hash("rotation",rotation, "islocal", useWorldPosition ? false : true, "time", moveTime, "easetype", moveEase));

		// If changeTime is shorter than moveTime, the next tweens are issued while the previous
		// ones are still running.
		yield return new WaitForSeconds(changeTime);
		StartCoroutine(randomWiggle());
	}
}
