/*
 * Holds navigation parameters for code-redemption pages. One type names a page to load when a
 * button is pressed, or asks to go back. The other carries user details and a reward flag.
 */
using PagesSystem;



namespace Pages
{
	public class CodeRedemptionParameterPageToShow : NavigationParameters
	{
		public string PageToLoadOnButtonPress;
		public bool GoBack;
		
		/// <summary>
		/// The parameterless form sets GoBack and leaves PageToLoadOnButtonPress null. The string
		/// form leaves GoBack false.
		/// </summary>
		public CodeRedemptionParameterPageToShow()
		{
			GoBack = true;
		}

		public CodeRedemptionParameterPageToShow(string pageToLoadOnButtonPress)
		{
			this.PageToLoadOnButtonPress = pageToLoadOnButtonPress;
		}
	}
	
	public class CodeRedemptionUserDetailsNavigationParameters : NavigationParameters
	{
		public string UserName;
		public string Email;
		public bool CodeReward;
		
		public CodeRedemptionUserDetailsNavigationParameters(bool codeReward, string userName = null, string email = null)
		{
			UserName = userName;
			Email = email;
			CodeReward = codeReward;
		}
	}
}
