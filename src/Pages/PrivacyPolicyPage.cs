/*
 * Shows a static page with a vertical transition. It hides the whole title bar, is not kept on the
 * page stack, and does nothing when navigated to or from.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
	public class PrivacyPolicyPage : PageContent
	{
		public override bool CanStayOnStack => false;
		public override bool IsWholeTitleBarVisible => false;

		public override void OnNavigatedFrom() {}
		public override PageTransitionType TransitionType => PageTransitionType.Vertical;

		public override void OnNavigatedTo(NavigationParameters parameters) {}
	}
}
