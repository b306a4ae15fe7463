/*
 * Completes the level on the first Player-tagged entry into its trigger, playing the hit sound and
 * dispatching LEVEL_COMPLETE_EVENT; LEVEL_RESET_EVENT clears the completed flag.
 */
using UnityEngine;

// The goal block, completes the level when the player block reaches it
public class EndBlock : MonoBehaviour
{
	private bool _completed = false;

	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	private void OnLevelReset(GameEvent evt)
	{
		_completed = false;
	}

	private void OnTriggerEnter(Collider hitObject)
	{
		if(!_completed && hitObject.tag == "Player")
		{
			_completed = true;

			SoundManager.instance.playSound(GameSound.controller.hitEndBlockSound, 0, 1);

			EventManager.instance.dispatchEvent(new GameEvent(GameEvent.LEVEL_COMPLETE_EVENT));

			// Deactivating ends further trigger entries; the reset handler clears the flag without
			// reactivating it.
			gameObject.SetActive(false);
		}
	}
}
