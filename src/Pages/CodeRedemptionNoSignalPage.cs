/*
 * Routes a single button press to the page stack, choosing between going back and navigating on by
 * reading the parameter object stored when the page was last shown.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    /// <summary>
    /// Shown when the server cannot be reached. Its button goes back, or loads the page named in
    /// the CodeRedemptionParameterPageToShow it was given.
    /// </summary>
    public class CodeRedemptionNoSignalPage : PageContent
    {
        public Button ContinueButton;

        /// <summary>
        /// Starts as a default instance so the button handler has something to read even if no
        /// matching parameters ever arrive.
        /// </summary>
        private CodeRedemptionParameterPageToShow pageToShow = new CodeRedemptionParameterPageToShow();

        public override bool CanStayOnStack
        {
            get { return false; }
        }

        public override bool IsWholeTitleBarVisible
        {
            get { return false; }
        }

        public void Awake()
        {
            ContinueButton.onClick.AddListener(OnButtonPressed);
        }

        private void OnButtonPressed()
        {
            if (pageToShow.GoBack)
            {
                PageStack.Instance.GoBack(true);
            }
            else
            {
                PageStack.Instance.Navigate(pageToShow.PageToLoadOnButtonPress);
            }
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // An `as` cast gives null for null or differently typed parameters, so such calls keep
            // the earlier or default value.
            CodeRedemptionParameterPageToShow pageToShowParameters = parameters as CodeRedemptionParameterPageToShow;
            if (pageToShowParameters != null)
            {
                pageToShow = pageToShowParameters;
            }
        }
    }
}
