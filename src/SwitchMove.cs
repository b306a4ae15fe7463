/*
 * A switch target that slides a set distance along one of six local axes when switched on and back
 * when switched off, tweened in the parent's local space. Awake records the start position and the
 * direction in parent space, so On always moves from that start and not from the current spot.
 * Level reset stops the tweens and snaps the block back.
 */
using UnityEngine;

public class SwitchMove : Switchee 
{
	public enum MoveDirection
	{
		Forward,
		Backward,
		Up,
		Down,
		Right,
		Left
	}

	public MoveDirection direction = MoveDirection.Forward;
	/// <summary>
	/// Whole units; Up with 2 moves two units along the object's own up axis.
	/// </summary>
	public int distance = 1;
	
	public float animateTime = 1;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;
	
	private Vector3 _recPos = Vector3.zero;
	private Vector3 _recDir = Vector3.zero;

	private void Awake()
	{
		_recPos = transform.localPosition;
		_recDir = transform.parent ? transform.parent.InverseTransformDirection(GetDirection()) : GetDirection(); // in the parent's space, as localPosition is
	}

	private void Start()
	{
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, gameObject, "OnLevelReset");
	}

	private void OnLevelReset(GameEvent evt)
	{
		iTween.Stop(gameObject);

		on = false;

		iTween.Stop(gameObject);
		transform.localPosition = _recPos;
	}

	public override void On()
	{
		base.On();

		// A start of (0,1,0), a direction of (1,0,0) and a distance of 3 give a destination of
		// (3,1,0).
		Vector3 destination = _recPos + (_recDir * distance);

		iTween.MoveTo(gameObject, iTween.Hash("position", destination, "islocal", true, "time", animateTime, "easetype", easeType));
	}
	
	public override void Off()
	{
		base.Off();

		iTween.MoveTo(gameObject, iTween.Hash("position", _recPos, "islocal", true, "time", animateTime, "easetype", easeType));
	}

	private Vector3 GetDirection()
	{
		Vector3 vectDir = Vector3.zero;
		switch(direction)
		{
			case MoveDirection.Forward:
			{
				vectDir = transform.forward;
				break;
			}
			case MoveDirection.Backward:
			{
				vectDir = -transform.forward;
				break;
			}
			case MoveDirection.Up:
			{
				vectDir = transform.up;
				break;
			}
			case MoveDirection.Down:
			{
				vectDir = -transform.up;
				break;
			}
			case MoveDirection.Right:
			{
				vectDir = transform.right;
				break;
			}
			case MoveDirection.Left:
			{
				vectDir = -transform.right;
				break;
			}
		}
		
		return vectDir;
	}

	private void OnDrawGizmos()
	{
		if(LevelControl.showDebugLinesEditor && transform.parent)
		{
			// During play the gizmo starts at the recorded position; in edit mode it follows the
			// current one.
			Vector3 localPos = transform.parent.TransformPoint(Application.isPlaying?_recPos:transform.localPosition);
			Vector3 dir = GetDirection();
			Vector3 destination = localPos + (dir * distance);

			Gizmos.color = Color.green;
			Gizmos.DrawLine(localPos, destination);
		}
	}
}
