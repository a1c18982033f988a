using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    /// <summary>
    /// A static terms and conditions page, opened from both forms and from settings; its Close
    /// button (a GoBackButton, so Escape too) goes back to the page that opened it.
    /// </summary>
    public class CodeRedemptionTermsAndConditionsPage : PageContent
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

        public override PageTransitionType TransitionType
        {
            get { return PageTransitionType.Vertical; }
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }
    }
}
