/*
 * A switch target that turns a quarter turn about its local Y axis when switched on, and returns
 * to its Awake rotation when switched off or on level reset.
 */
using UnityEngine;

public class MirrorBlock : Switchee
{
	private Quaternion _recRot = Quaternion.identity;

	private void Awake()
	{
		_recRot = transform.localRotation;
	}
	
	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	private void OnLevelReset(GameEvent evt)
	{
		on = false;
		
		transform.localRotation = _recRot;
	}

	public override void On()
	{
		if(!on)
			transform.Rotate(new Vector3(0, 90, 0));

		base.On();
	}
	
	public override void Off()
	{
		base.Off();
		
		transform.localRotation = _recRot;
	}
}
