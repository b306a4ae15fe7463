using UnityEngine;

// The game's tracking manager
public class PlayerGameTracking : TrackingAdManager
{
	public static PlayerGameTracking controller = null;

	// Called when the Awake event is fired
	public override void Awake()
	{
		if(!createdInstance)
		{
			controller = this;
		}

		base.Awake();
	}
}
