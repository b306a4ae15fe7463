/*
 * A pressure switch that drives its Switchee targets through trigger contacts and flattens its
 * model when pressed. In normal mode, targets turn on while something is inside and off when it
 * leaves. In toggle mode, each press flips every target, and leaving only raises the model. A
 * permanent switch never switches off and hides its model after the press. After a level reset,
 * presses are ignored for 0.25 seconds.
 */
using UnityEngine;

public class SwitchTrigger : MonoBehaviour 
{
	public Switchee[] switchTargets = null;
	public bool permanentSwitch = false;
	public bool useToggleMode = false;
	public GameObject model = null;
	
	[HideInInspector]
	public bool on = false;
	
	public float animateTime = 0.25f;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;

	private bool _active = true;
	private Vector3 _recScale = Vector3.one;
	private Vector3 _recPos = Vector3.zero;
	
	private void Awake()
	{
		_recScale = model.transform.localScale;
		_recPos = model.transform.localPosition;
	}
	
	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}
	
	private void OnLevelReset(GameEvent evt)
	{
		_active = false;
		
		// add a slight delay before swtiches can activate
		Invoke("makeActive", 0.25f);
		
		iTween.Stop(model);
		
		on = false;
		
		model.SetActive(true);
		model.transform.localScale = _recScale;
		model.transform.localPosition = _recPos;
	}
	
	private void makeActive()
	{
		_active = true;
	}
	
	private void OnTriggerEnter(Collider hitObject)
	{
		SwitchOn();
	}
	
	private void OnTriggerStay(Collider hitObject)
	{
		// Presses for a body already resting on the switch once it becomes active again; toggle
		// mode skips this, so only a fresh entry flips the targets.
		if(!useToggleMode && !on)
			SwitchOn();
	}
	
	private void OnTriggerExit(Collider hitObject)
	{
		SwitchOff();
	}
	
	public void SwitchOn()
	{
		// An empty target array means the switch never presses; null entries are skipped.
		if(_active && !on && switchTargets.Length > 0)
		{
			on = true;
			
			foreach(Switchee switchee in switchTargets)
			{
				if(switchee)
				{
					if(!useToggleMode)
					{
						switchee.On();
					}
					else
					{
						if(switchee.on)
							switchee.Off();
						else
							switchee.On();
					}
				}
			}

			Vector3 newScale = _recScale;
			newScale.y = 0;
			iTween.ScaleTo(model, iTween.Hash("scale", newScale, "time", animateTime, "easetype", easeType, "oncomplete", "OnSwitchOnDone", "oncompletetarget", gameObject));

			Vector3 newPos = _recPos;
			newPos.y = -0.49f;
			iTween.MoveTo(model, iTween.Hash("position", newPos, "islocal", true, "time", animateTime, "easetype", easeType));

			SoundManager.instance.playSound(GameSound.controller.switchOnSound, 0, 1);
		}
	}
	
	private void OnSwitchOnDone()
	{
		if(permanentSwitch)
			model.SetActive(false);
	}
	
	public void SwitchOff()
	{
		// Permanent switches stay pressed; in toggle mode the targets keep their flipped state and
		// only the model rises.
		if(_active && !permanentSwitch && on && switchTargets.Length > 0)
		{
			on = false;
			
			if(!useToggleMode)
			{
				foreach(Switchee switchee in switchTargets)
				{
					if(switchee)
					{
						switchee.Off();
					}
				}
			}
			
			iTween.ScaleTo(model, iTween.Hash("scale", _recScale, "time", animateTime, "easetype", easeType));
			iTween.MoveTo(model, iTween.Hash("position", _recPos, "islocal", true, "time", animateTime, "easetype", easeType));
			
			SoundManager.instance.playSound(GameSound.controller.switchOffSound, 0, 1);
		}
	}
	
	private void OnDrawGizmos()
	{
		if(LevelControl.showDebugLinesEditor && switchTargets.Length > 0)
		{
			Gizmos.color = Color.yellow;
			
			foreach(Switchee switchee in switchTargets)
			{
				if(switchee)
				{
					Gizmos.DrawLine(transform.position, switchee.transform.position);
				}
			}
		}
	}
}
