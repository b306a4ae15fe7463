/*
 * Detects when the player block stops after a drop and dispatches PLAYER_BLOCK_LANDED_EVENT once
 * per drop. _firedEvent guards the dispatch: ForceReset and OnTiltComplete clear it, while
 * OnLanded and level reset set it. Landing comes from a short raycast along the velocity, a
 * sleeping rigidbody, or a two-second fallback timer.
 */
using UnityEngine;
using System.Collections;

public class PlayerBlock : MonoBehaviour 
{
	[HideInInspector]
	public bool isDropping = false;
	
	/// <summary>
	/// Starts true, so nothing fires until a drop is armed.
	/// </summary>
	private bool _firedEvent = true;

	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.TILT_COMPLETE_EVENT, gameObject, "OnTiltComplete");
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	public void ForceReset()
	{
		_firedEvent = false;
	}

	private void LateUpdate()
	{
		if(isDropping && !_firedEvent)
		{
			if(isMoving())
			{
				Ray ray = new Ray(transform.position, rigidbody.velocity.normalized);

				RaycastHit hitInfo;
				// The ray reaches 8 units along the direction of travel, but only hits within
				// 0.525 units count as a landing.
				if(Physics.Raycast(ray, out hitInfo, 8.0f))
				{
					if(LevelControl.showDebugLinesEditor)
						Debug.DrawLine(transform.position, transform.position + ray.direction * 2, Color.yellow);

					if(hitInfo.distance <= 0.525f)
					{
						OnLanded();

						// Reaching the end block lands without a sound; other tags pick a hit
						// sound in playHitSound.
						if(hitInfo.collider.tag != "EndBlock")
							playHitSound(hitInfo.collider.gameObject);
					}
				}
			}
			else if(rigidbody.IsSleeping())
				OnLanded();
		}
	}

	private bool isMoving()
	{
		// Only an exactly zero velocity counts as stopped, and only then does LateUpdate check
		// whether the rigidbody sleeps.
		if(rigidbody.velocity.x == 0 && rigidbody.velocity.y == 0 && rigidbody.velocity.z == 0)
			return false;
		else
			return true;
	}

	private void OnTiltComplete(GameEvent evt)
	{
		SoundManager.instance.playSound(GameSound.controller.playerBlockSlideSound, 0, 1);

		isDropping = true;

		_firedEvent = false;
		
		// Drops any earlier fallback timer, so only one is pending per tilt.
		StopAllCoroutines();

		// force this deal in case the block don't fall!
		StartCoroutine(delayForceOnLanded());

		// round out the position in case any tilt issues
		roundPosition();
	}

	private void OnLevelReset(GameEvent evt)
	{
		iTween.Stop(gameObject);

		isDropping = false;
		
		_firedEvent = true;
	}
	
	private IEnumerator delayForceOnLanded()
	{
		yield return new WaitForSeconds(2f);
		
		OnLanded();
	}
	
	private void OnLanded()
	{
		StopAllCoroutines();
		
		isDropping = false;
		
		// round out the position in case any tilt issues
		roundPosition();
		
		if(!_firedEvent)
		{
			_firedEvent = true;
			
			EventManager.instance.dispatchEvent(new GameEvent(GameEvent.PLAYER_BLOCK_LANDED_EVENT));
		}
	}
	
	private void playHitSound(GameObject hitObj)
	{
		// play the player hit sound
		if(hitObj && GameController.controller)
		{
			if(hitObj.tag == "SolidBlock")
			{
				SoundManager.instance.playSound(GameSound.controller.hitSolidBlockSound, 0, 1);
			}
			else if(hitObj.tag == "LevelWall")
			{
				SoundManager.instance.playSound(GameSound.controller.hitLevelWallSound, 0, 1);
			}
		}
	}
	
	/// <summary>
	/// Snaps each local coordinate to the nearest whole number, so (2.03, -0.98, 4.6) becomes (2,
	/// -1, 5).
	/// </summary>
	private void roundPosition()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		
		transform.localPosition = pos;
	}
}
