using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    /// <summary>
    /// Shows the message of a backend error (or of a check done on the device); Close goes back.
    /// </summary>
    public class CodeRedemptionCodeIsInvalid : PageContent
    {
        public Text ErrorMessage;
        public Button CloseButton;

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
            CloseButton.onClick.AddListener(() => PageStack.Instance.GoBack(true));
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            APIErrorNavigationParameters errorParameters = parameters as APIErrorNavigationParameters;
            if (errorParameters != null)
            {
                ErrorMessage.text = errorParameters.error.errorMessage;
            }
        }
    }
}
