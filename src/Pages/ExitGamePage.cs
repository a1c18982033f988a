/*
 * A quit prompt that InitialPage opens on Escape: OnExitGamePressed calls Application.Quit, which
 * closes a built player but does nothing in the editor. It slides in vertically and does not stay
 * on the page stack.
 */
using PagesSystem;
using UnityEngine;
namespace Pages
{
    public class ExitGamePage : PageContent
    {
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

        public void OnExitGamePressed()
        {
            Application.Quit();
        }
    }
}
