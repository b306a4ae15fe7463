// Stand-in for the FingerGestures input plug-in (headless: the host raises finished swipes; written from its callers in src/).
using UnityEngine;

public class FingerGestures {
	public enum SwipeDirection { Right, Left, Up, Down, UpRight, UpLeft, DownRight, DownLeft }

	public delegate void GestureEventHandler(Gesture gesture);
	public delegate void FingerEventHandler(FingerEvent eventData);

	public static event GestureEventHandler OnGestureEvent;
	public static event FingerEventHandler OnFingerEvent;

	// Host-facing: a swipe that has ended (recognized), starting at `start` in screen pixels.
	public static void RaiseSwipe(SwipeDirection dir, Vector2 start) {
		var move = Move(dir) * 200f;
		var swipe = new SwipeGesture { Direction = dir, StartPosition = start, Move = move, Position = start + move, State = GestureRecognitionState.Ended };
		if (OnGestureEvent != null) OnGestureEvent(swipe);
	}

	// Host-facing: a finger event (nothing in the game reacts to one).
	public static void RaiseFinger(FingerEvent e) { if (OnFingerEvent != null) OnFingerEvent(e); }

	static Vector2 Move(SwipeDirection d) {
		float x = d == SwipeDirection.Right || d == SwipeDirection.UpRight || d == SwipeDirection.DownRight ? 1 : d == SwipeDirection.Left || d == SwipeDirection.UpLeft || d == SwipeDirection.DownLeft ? -1 : 0;
		float y = d == SwipeDirection.Up || d == SwipeDirection.UpRight || d == SwipeDirection.UpLeft ? 1 : d == SwipeDirection.Down || d == SwipeDirection.DownRight || d == SwipeDirection.DownLeft ? -1 : 0;
		return new Vector2(x, y).normalized;
	}

	internal static void ResetStatics() { OnGestureEvent = null; OnFingerEvent = null; }
}

public enum GestureRecognitionState { Ready, Started, InProgress, Failed, Ended, Recognized = Ended }

public class Gesture {
	public GestureRecognitionState State;
	public Vector2 StartPosition;
	public Vector2 Position;
}

public class SwipeGesture : Gesture {
	public FingerGestures.SwipeDirection Direction;
	public Vector2 Move;
}

public class FingerEvent {
	public int FingerIndex;
	public Vector2 Position;
}
