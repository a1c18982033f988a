/*
 * An information page with a close button that slides in vertically, hides the whole title bar and
 * does not stay on the page stack; both navigation hooks do nothing.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    public class CodeRedemptionWhereFindCodePage : PageContent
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

        public override PageTransitionType TransitionType  
        {
            get { return PageTransitionType.Vertical; }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }
    }
}
