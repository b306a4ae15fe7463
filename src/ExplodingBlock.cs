using UnityEngine;

// A block that blows up when switched on, by a laser
public class ExplodingBlock : Switchee
{
	public GameObject model = null;

	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	private void OnLevelReset(GameEvent evt)
	{
		base.Off();

		model.SetActive(true);
		collider.enabled = true;
	}

	public override void On()
	{
		if(on)
			return;

		base.On();

		SoundManager.instance.playSound(GameSound.controller.blockExplodeSound, 0, 1);

		// Let lasers and blocks pass
		model.SetActive(false);
		collider.enabled = false;

		if(GameController.controller && GameController.controller.playing)
			GameController.controller.shakeCamera();
	}
}
