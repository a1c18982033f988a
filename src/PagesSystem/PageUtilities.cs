using UnityEngine.UI;

namespace PagesSystem
{
	/// <summary>
	/// Wires buttons to page navigation. Each call adds one more click listener and never replaces
	/// the listeners a button already has; the parameters are captured when the call is made.
	/// </summary>
	public static class PageUtilities
	{
		/// <summary>
		/// A click navigates to page T with the given parameters.
		/// </summary>
		public static void AddListenerToPageButton<T>(this Button button, NavigationParameters parameters = null, bool animateUnderlying = true) where T : PageContent
		{
			button.onClick.AddListener(() =>
			{
				PageStack.Instance.Navigate<T>(parameters, animateUnderlying);
			});
		}

		/// <summary>
		/// A click navigates to page T with no parameters.
		/// </summary>
		public static void AddListenerToPageButton<T>(this Button button, bool animateUnderlying) where T : PageContent
		{
			AddListenerToPageButton<T>(button, NavigationParameters.None, animateUnderlying);
		}

		/// <summary>
		/// A click navigates to the page of the given name with no parameters.
		/// </summary>
		public static void AddListenerToPageButton(this Button button, string pageName, bool animateUnderlying)
		{
			button.onClick.AddListener(() =>
			{
				PageStack.Instance.Navigate(pageName, NavigationParameters.None, animateUnderlying);
			});
		}
	}
}
