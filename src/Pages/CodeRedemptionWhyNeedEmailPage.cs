/*
 * An information page opened from the user-details form; it hides the whole title bar, does not
 * stay on the page stack and does nothing on navigation.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
	public class CodeRedemptionWhyNeedEmailPage : PageContent
	{
        public Button CloseButton;

        public override bool CanStayOnStack
        {
            get { return false; }
        }

        public override bool IsWholeTitleBarVisible
        {
            get { return false; }
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }
    }
}
