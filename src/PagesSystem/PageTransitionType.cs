namespace PagesSystem
{
	/// <summary>
	/// How a page moves on and off screen: Vertical slides up from one page height below,
	/// Horizontal slides in from one page width to the right, Fade stays in place.
	/// </summary>
	public enum PageTransitionType
	{
		Vertical,
		Horizontal,
		Fade
	}
}
