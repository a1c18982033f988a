using System.Collections;
using System.Linq;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    /// <summary>
    /// Shows the name and email from the details form for a last check. Confirm claims the oldest
    /// pending code (or token) with the backend; Edit reopens the form with the same values.
    /// </summary>
    public class CodeRedemptionConfirmDataPage : PageContent
    {
        public Text NameText;
        public Text EmailText;
        public Button ConfirmButton;
        public Button EditButton;

        private CodeRedemptionUserDetailsNavigationParameters details;
        private bool viewingSubPage;

        public override string Title
        {
            get { return "CONFIRM DETAILS"; }
        }

        public override bool IsProfileButtonVisibe
        {
            get { return false; }
        }

        /// <summary>
        /// The page stays on the stack only under its error pages, so the claim can be sent again.
        /// </summary>
        public override bool CanStayOnStack
        {
            get { return viewingSubPage; }
        }

        public void Awake()
        {
            ConfirmButton.onClick.AddListener(Confirm);
            EditButton.onClick.AddListener(Edit);
        }

        public void Edit()
        {
            PageStack.Instance.Navigate<CodeRedemptionUserDetailsPage>(details, true);
        }

        public void Confirm()
        {
            ConfirmButton.interactable = false;

            global::Rewards.RewardData rewardData = global::Rewards.RewardData.ReadFromPrefs();
            string codeOrToken = details.CodeReward ? rewardData.CodesToReedem.FirstOrDefault() : rewardData.TokenCodes.FirstOrDefault();

            StartCoroutine(SendClaim(codeOrToken));
        }

        private IEnumerator SendClaim(string codeOrToken)
        {
            PopUp.PleaseWait.Show("SENDING CLAIM");

            yield return BackendCommunication.CheckInternet(() =>
            {
                StartCoroutine(BackendCommunication.Claim(details.CodeReward, codeOrToken, details.UserName, details.Email, () =>
                {
                    PopUp.PleaseWait.Hide();
                    OnClaimed();
                }, (error) =>
                {
                    PopUp.PleaseWait.Hide();
                    ShowSubPage<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(error));
                }));
            }, () =>
            {
                PopUp.PleaseWait.Hide();
                ShowSubPage<CodeRedemptionNoSignalPage>(new CodeRedemptionParameterPageToShow());
            });
        }

        /// <summary>
        /// Keeps the details for the next form, moves the claimed item to the redeemed list and
        /// goes back to the page the claim started from.
        /// </summary>
        private void OnClaimed()
        {
            Utilities.SavePlayerDetails(details.UserName, details.Email);

            global::Rewards.RewardData rewardData = global::Rewards.RewardData.ReadFromPrefs();
            if (details.CodeReward)
            {
                rewardData.AddReedemedCode();
            }
            else
            {
                rewardData.ClaimToken();
            }

            PageStack.Instance.GoBack(true);
            PopUp.PopUp.Show("REWARD CLAIMED");
        }

        private void ShowSubPage<T>(NavigationParameters parameters) where T : PageContent
        {
            viewingSubPage = true;
            PageStack.Instance.Navigate<T>(parameters, true);
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            viewingSubPage = false;
            ConfirmButton.interactable = true;

            // Coming back from an error page brings no parameters; the details stay as they were.
            CodeRedemptionUserDetailsNavigationParameters detailsParameters = parameters as CodeRedemptionUserDetailsNavigationParameters;
            if (detailsParameters != null)
            {
                details = detailsParameters;
                NameText.text = detailsParameters.UserName;
                EmailText.text = detailsParameters.Email;
            }
        }
    }
}
