/*
 * Carries the name, email and age of a prize drop entry to the sending page.
 */
using PagesSystem;

namespace Pages
{
	public class PrizeDropSendEntryNavigationParameters : NavigationParameters
	{
		public string UserName;
		public string Email;
		public int age;

		public PrizeDropSendEntryNavigationParameters(string userName, string email, int age)
		{
			UserName = userName;
			Email = email;
			this.age = age;
		}
	}
}
