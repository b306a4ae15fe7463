// Stand-in for the FingerGestures input plug-in (headless: the host raises finished swipes; written from its callers in src/).
using UnityEngine;

public class FingerGestures {
	public enum SwipeDirection { Right, Left, Up, Down, UpRight, UpLeft, DownRight, DownLeft }

	public delegate void GestureEventHandler(Gesture gesture);
	public delegate void FingerEventHandler(FingerEvent eventData);

	public static event GestureEventHandler OnGestureEvent;
	// Nothing raises finger events here: the handlers need not be kept.
	public static event FingerEventHandler OnFingerEvent { add { } remove { } }

	// Host-facing: a swipe that has ended (recognized), starting at `start` in screen pixels.
	public static void RaiseSwipe(SwipeDirection dir, Vector2 start) {
		var swipe = new SwipeGesture { Direction = dir, StartPosition = start, State = GestureRecognitionState.Ended };
		if (OnGestureEvent != null) OnGestureEvent(swipe);
	}

	internal static void ResetStatics() { OnGestureEvent = null; }
}

public enum GestureRecognitionState { Ended }

public class Gesture {
	public GestureRecognitionState State;
	public Vector2 StartPosition;
}

public class SwipeGesture : Gesture {
	public FingerGestures.SwipeDirection Direction;
}

public class FingerEvent {
}
