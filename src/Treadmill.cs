/*
 * A trigger that pushes a Player or FreeBlock rigidbody along one of four horizontal directions,
 * and turns its model to match at start. The push runs as a coroutine after the frame ends. It
 * turns gravity on, moves the body to the treadmill's local position, unlocks a FreeBlock and
 * applies six times forceAmount along the chosen direction.
 */
using UnityEngine;
using System.Collections;

public class Treadmill : MonoBehaviour 
{
	public enum TreadmillDirection
	{
		Forward,
		Backward,
		Right,
		Left
	}

	public TreadmillDirection direction = TreadmillDirection.Forward;
	public GameObject model = null;
	public float forceAmount = 100;

	private void Start()
	{
		ApplyDirection();
	}
	
	private void OnTriggerEnter(Collider hitObject)
	{
		if(hitObject.rigidbody)
		{
			if(hitObject.gameObject.tag == "Player" || hitObject.gameObject.tag == "FreeBlock")
				StartCoroutine(push(hitObject.rigidbody));
		}
	}

	private IEnumerator push(Rigidbody hitBody)
	{
		// delay a bit just incase we have collision issues
		yield return new WaitForEndOfFrame();
	
		// if not falling yet, set it to true
		hitBody.useGravity = true;

		// center it
		hitBody.transform.localPosition = transform.localPosition;

		// push it
		FreeBlock block = hitBody.gameObject.GetComponent<FreeBlock>();
		if(block)
		{
			block.UnLock();
			// With the default forceAmount of 100 the force is 600; bodies without FreeBlock are
			// only centered and get no force.
			block.ApplyForceInDirection(forceAmount * 6, GetDirection());
		}
		
		// play sound
		SoundManager.instance.playSound(GameSound.controller.treadmillSound, 0, 1);
	}

	private void ApplyDirection()
	{
		model.transform.localRotation = Quaternion.Euler(GetRotation());
	}
	
	private Vector3 GetDirection()
	{
		Vector3 vectDir = Vector3.zero;
		switch(direction)
		{
			case TreadmillDirection.Forward:
			{
				vectDir = transform.forward;
				break;
			}
			case TreadmillDirection.Backward:
			{
				vectDir = -transform.forward;
				break;
			}
			case TreadmillDirection.Right:
			{
				vectDir = transform.right;
				break;
			}
			case TreadmillDirection.Left:
			{
				vectDir = -transform.right;
				break;
			}
		}
		
		return vectDir;
	}

	/// <summary>
	/// Yaw angles about Y that face the model along each direction: Right +90, Left -90, Backward
	/// 180.
	/// </summary>
	private Vector3 GetRotation()
	{
		Vector3 vectDir = Vector3.zero;
		switch(direction)
		{
			case TreadmillDirection.Forward:
			{
				vectDir = new Vector3(0,0,0);
				break;
			}
			case TreadmillDirection.Backward:
			{
				vectDir = new Vector3(0,180,0);
				break;
			}
			case TreadmillDirection.Right:
			{
				vectDir = new Vector3(0,90,0);
				break;
			}
			case TreadmillDirection.Left:
			{
				vectDir = new Vector3(0,-90,0);
				break;
			}
		}
		
		return vectDir;
	}

	private void OnDrawGizmos()
	{
		// draw the path of the player
		if(LevelControl.showDebugLinesEditor && transform.parent)
		{
			Vector3 localPos = transform.parent.TransformPoint(transform.localPosition);
			Vector3 dir = GetDirection();
			// The gizmo line is two units long in the push direction.
			Vector3 destination = localPos + (dir * 2);
			
			Gizmos.color = Color.green;
			Gizmos.DrawLine(localPos, destination);
		}
	}
}
