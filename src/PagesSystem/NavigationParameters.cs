/*
 * An empty parameter object, where None is the shared instance for navigations that carry no data.
 */
namespace PagesSystem
{
	public class NavigationParameters
	{
		public static readonly NavigationParameters None = new NavigationParameters();
	}
}
