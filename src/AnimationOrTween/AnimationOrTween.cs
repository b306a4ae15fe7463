namespace AnimationOrTween
{
	// Direction that the animations will play
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are the signs of play direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	// Conditions for disabling, used when playing animations in reverse
	public enum DisableCondition
	{
		/// <summary>
		/// Each nonzero value matches the Direction it disables after.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}

	// Toggle only applies to playing animation/particles/sounds forwards, reverse animation is unaffected by this setting.
	// Example use of this is when playing a dialog in reverse, it will disable (or maintain) added colliders so it shouldn't matter if
	// those colliders can still receive events while the dialog hides away.
	public enum EnableCondition
	{
		// Don't enable the game objects
		DoNothing = 0,
		// Enable the game objects first, will not disable afterwards though.
		EnableThenPlay = 1,
	}

	/// <summary>
	/// The True and False variants react only to that state of the event.
	/// </summary>
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,

		OnHoverTrue,
		OnHoverFalse,

		OnPressTrue,
		OnPressFalse,

		OnActivate,
		OnActivateTrue,
		OnActivateFalse,

		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
