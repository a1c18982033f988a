namespace PagesSystem
{
	/// <summary>
	/// Which way a page transition runs. In (also called Forwards) is a page animating onto the
	/// screen; TransitionOut is a page animating off it. The short names are aliases of the
	/// Transition values, so either spelling compares equal.
	/// </summary>
	public enum PageAnimationTransitionDirection
	{
		TransitionIn = 0,
		TransitionOut = 1,
		In = TransitionIn,
		Forwards = TransitionIn
	}
}
