namespace AnimationOrTween
{
	/// <summary>
	/// Play when something happens.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Each True and False variant splits its event by state, for example OnHoverTrue and
		/// OnHoverFalse.
		/// </summary>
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

	/// <summary>
	/// Target playback direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, the same signs as the matching DisableCondition
		/// members.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// EnableCondition specifies what happens to the target object when the tween starts playing.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the tweener and all of its children before playing the tween.
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// DisableCondition specifies what happens to the target object when the tween finishes playing in a specific direction.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable after reverse tween finishes.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable after forward tween finishes.
		/// </summary>
		DisableAfterForward = 1,
	}
}
