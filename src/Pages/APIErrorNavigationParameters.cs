/*
 * Carries a BackendError to the page being opened, so that page can show what failed.
 */
using PagesSystem;

namespace Pages
{
	public class APIErrorNavigationParameters : NavigationParameters
	{
		public BackendError error;

		public APIErrorNavigationParameters(BackendError error)
		{
			this.error = error;
		}
	}
}
