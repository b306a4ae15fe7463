/*
 * Teleports a rigidbody with gravity that enters from the top. The block is flattened into this
 * portal, moved to the target portal, grown back to full size and sent down again. _transporting
 * and the disabled colliders on both portals stop a block from being caught again during the
 * transfer. Player input is blocked for the whole sequence. Level reset restores the flag, the
 * collider and input.
 */
using UnityEngine;
using System.Collections;

public class Portal : MonoBehaviour 
{
	public Portal targetPortal = null;
	public Transform portalPosition = null;
	public float animateTime = 1;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;
	
	private bool _transporting = false;

	private void Awake()
	{
		if(targetPortal == null)
		{
			Debug.LogWarning("No target portal defined!");
		}
	}

	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	private void OnLevelReset(GameEvent evt)
	{
		_transporting = false;
		
		collider.enabled = true;
		
		GameController.controller.allowInput = true;
	}
	
	private void OnTriggerEnter(Collider hitObject)
	{
		if(targetPortal != null && GameController.controller.tiltComplete)
		{
			// Local up equals Vector3.up only when the portal's own up axis points straight up in
			// world space; in any other orientation, entries are ignored.
			Vector3 uploc = transform.InverseTransformDirection(Vector3.up);
			// only take objects coming from the top
			if(uploc == Vector3.up)
			{
				if(hitObject.rigidbody && hitObject.rigidbody.useGravity)
				{
					// On entry the normalized velocity must also equal the portal's up vector;
					// OnTriggerStay leaves out this check.
					if(hitObject.rigidbody.velocity.normalized == transform.up)
					{
						transportBlock(hitObject.gameObject);
					}
				}
			}
		}
	}

	private void OnTriggerStay(Collider hitObject)
	{
		if(targetPortal != null && GameController.controller.tiltComplete)
		{
			Vector3 uploc = transform.InverseTransformDirection(Vector3.up);
			// only take objects coming from the top
			if(uploc == Vector3.up)
			{
				if(hitObject.rigidbody && hitObject.rigidbody.useGravity)
					transportBlock(hitObject.gameObject);
			}
		}
	}
	
	private void transportBlock(GameObject block)
	{
		// While the flag is set, repeated trigger calls do nothing until OnAnimateFromPortalDone
		// clears it.
		if(!_transporting)
		{
			_transporting = true;
			
			collider.enabled = false;
			
			GameController.controller.allowInput = false;
			
			block.rigidbody.velocity = Vector3.zero;
			block.rigidbody.useGravity = false;

			block.transform.rotation = transform.rotation;

			// A Y scale of 0.001 flattens the block as it moves to portalPosition; on completion
			// the move tween passes the block to OnAnimateToPortalDone.
			iTween.ScaleTo(block, iTween.Hash("scale", new Vector3(1,0.001f,1), "time", animateTime, "easetype", easeType));
			iTween.MoveTo(block, iTween.Hash("position", portalPosition.position, "time", animateTime, "easetype", easeType, "oncomplete", "OnAnimateToPortalDone", "oncompletetarget", gameObject, "oncompleteparams", block));

			SoundManager.instance.playSound(GameSound.controller.portalInSound, 0, 1);
		}
	}

	private void OnAnimateToPortalDone(GameObject block)
	{
		iTween.Stop(block);
		
		// The target's trigger stays off while the block arrives, and delayPortalActive turns it
		// back on.
		targetPortal.collider.enabled = false;
		
		block.transform.rotation = targetPortal.transform.rotation;
		block.transform.position = targetPortal.portalPosition.position;

		iTween.ScaleTo(block, iTween.Hash("scale", Vector3.one, "time", animateTime, "easetype", easeType));
		// The block comes out at the target's portalPosition and moves to the target's own
		// position at full scale.
		iTween.MoveTo(block, iTween.Hash("position", targetPortal.gameObject.transform.position, "time", animateTime, "easetype", easeType, "oncomplete", "OnAnimateFromPortalDone", "oncompletetarget", gameObject, "oncompleteparams", block));

		SoundManager.instance.playSound(GameSound.controller.portalOutSound, 0, 1);
	}
	
	private void OnAnimateFromPortalDone(GameObject block)
	{
		GameController.controller.allowInput = true;

		// push it down
		block.rigidbody.useGravity = true;
		// Velocity is zeroed before a FreeBlock gets a downward force of 10; blocks without
		// FreeBlock just fall under gravity.
		block.rigidbody.velocity = Vector3.zero;

		FreeBlock freeBlock = block.GetComponent<FreeBlock>();
		if(freeBlock)
			freeBlock.ApplyForceInDirection(10, Vector3.down);

		// extra achievment check on player
		if(block.tag == "Player")
			PlayerGameSocial.controller.checkAchievementProgress("MTAC_PORT");

		// give a little extra time to turn on portal collider
		collider.enabled = true;
		_transporting = false;
		
		StartCoroutine(delayPortalActive());
	}

	private IEnumerator delayPortalActive()
	{
		yield return new WaitForSeconds(0.5f);

		targetPortal.collider.enabled = true;
	}
	
	private void OnDrawGizmos()
	{
		if(LevelControl.showDebugLinesEditor && targetPortal)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(portalPosition.position, targetPortal.portalPosition.position);
		}
	}
}
