using UnityEngine;

// A block that falls with the tilts, only along gravity unless unlocked
[RequireComponent (typeof (Rigidbody))]
public class FreeBlock : MonoBehaviour
{
	private Vector3 _recPos = Vector3.zero;

	private void Awake()
	{
		_recPos = transform.localPosition;

		Lock();
	}

	private void Start()
	{
		// The player block carries a PlayerBlock too: the EventManager keeps one listener per object,
		// so these handlers share PlayerBlock's names and the message reaches both
		EventManager.instance.addEventListener(GameEvent.TILT_COMPLETE_EVENT, gameObject, "OnTiltComplete");
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	private void OnTiltComplete(GameEvent evt)
	{
		Lock();
	}

	private void OnLevelReset(GameEvent evt)
	{
		rigidbody.velocity = Vector3.zero;
		transform.localPosition = _recPos;

		Lock();
	}

	// Only fall along gravity
	public void Lock()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
	}

	public void UnLock()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
	}

	public void ApplyForceInDirection(float amount, Vector3 direction)
	{
		rigidbody.AddForce(direction * amount);
	}
}
