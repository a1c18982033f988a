namespace PagesSystem
{
	/// <summary>
	/// Implemented by a page that animates its own content along with its page transition.
	/// </summary>
	public interface IPageAnimationDelegate
	{
		/// <summary>
		/// Called on every step of a transition of the page.
		/// </summary>
		/// <param name="animationProgress">Linear progress, 0 to 1</param>
		/// <param name="easedAnimationProgress">Progress after the transition's easing</param>
		/// <param name="transitionDirection">Whether the page is animating in or out</param>
		void OnPageAnimateTransition(float animationProgress, float easedAnimationProgress, PageAnimationTransitionDirection transitionDirection);
	}
}
