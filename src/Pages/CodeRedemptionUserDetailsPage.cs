/*
 * Collects a name, an email address and acceptance of terms before a code reward is claimed. Awake
 * fills the fields from PlayerPrefs, wires the buttons and re-evaluates IsFormValid on every field
 * or toggle change, so Submit is clickable only for a complete form. OnNavigatedTo takes
 * CodeRedemptionUserDetailsNavigationParameters, restores name and email, keeps the codeReward
 * flag and rebinds the close button's analytics record. Submitting hands codeReward, name and
 * email to CodeRedemptionConfirmDataPage. The explanation buttons open sub-pages and set
 * viewingSubPage, so this page stays on the stack beneath them.
 */
using System.Linq;
using PagesSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rewards;

namespace Pages
{
    public class CodeRedemptionUserDetailsPage : PageContent
    {
        public Image Background;
        public Sprite[] BackgroundTypes;

        public Button SubmitButton;
        public Button EmailUsageExplanationButton;
        public Button TermsAndConditionsViewButton;
        public Button CloseButton;

        public Toggle TermsAndConditionsToggle;
        public InputField NameInputField;
        public InputField EmailInputField;

        public Text DebugText;

        /// <summary>
        /// Cleared in OnNavigatedTo, so the page stays on the stack only while an explanation page
        /// opened from it is showing.
        /// </summary>
        private bool viewingSubPage;
        private bool codeReward;
        /// <summary>
        /// Kept so the next OnNavigatedTo can remove this exact delegate from the close button.
        /// </summary>
        private UnityAction cancelRecord;

        public override bool CanStayOnStack
        {
            get { return viewingSubPage; }
        }

        public override bool IsWholeTitleBarVisible
        {
            get { return false; }
        }

        public void Awake()
        {
            NameInputField.text = PlayerPrefs.GetString("name", string.Empty);
            EmailInputField.text = PlayerPrefs.GetString("email", string.Empty);

            SubmitButton.onClick.AddListener(SendCombinedDataToDB);
            EmailUsageExplanationButton.onClick.AddListener(ShowWhyNeedEmailPage);
            TermsAndConditionsViewButton.onClick.AddListener(ShowTermsAndConditionsPage);

            ShowProductBackground();

            SubmitButton.interactable = IsFormValid();
            NameInputField.onValueChanged.AddListener((result) =>
            {
                SubmitButton.interactable = IsFormValid();
            }
            );

            EmailInputField.onValueChanged.AddListener((result) =>
            {
                SubmitButton.interactable = IsFormValid();
            }
            );

            TermsAndConditionsToggle.onValueChanged.AddListener((result) =>
                    {
                        SubmitButton.interactable = IsFormValid();
                    }
            );
        }

        public void ShowProductBackground()
        {
            // ProductIndex 0 picks the first sprite and any other value picks the second, so
            // BackgroundTypes needs at least two entries.
            Background.sprite = PlayerPrefs.GetInt("ProductIndex", 0) == 0 ? BackgroundTypes[0] : BackgroundTypes[1];
        }

        public bool IsFormValid()
        {
            return NameInputField.text.Length > 0 && Utilities.VerifyEmailAddress(EmailInputField.text) && TermsAndConditionsToggle.isOn;
        } 

        public void SendCombinedDataToDB()
        {
			// Repeats the IsFormValid checks in the same order and writes the first failure to
			// DebugText; with everything valid it only moves on to the confirmation page.
			if(NameInputField.text.Length == 0)
			{
				DebugText.text = "Please Enter Your Name";
				return;
			}
			
			if(!Utilities.VerifyEmailAddress(EmailInputField.text))
			{
				DebugText.text = "Invalid Email Address";
				return;
			}
			
			if(!TermsAndConditionsToggle.isOn)
			{
				DebugText.text = "You Need To Accept T&C'S";
				return;
			}

			Proceed();
		}

        public void Proceed()
        {
            CodeRedemptionUserDetailsNavigationParameters detailsParameters = new CodeRedemptionUserDetailsNavigationParameters(codeReward, NameInputField.text, EmailInputField.text);
            PageStack.Instance.Navigate<CodeRedemptionConfirmDataPage>(detailsParameters, true, false, true);
        }

        public void ShowWhyNeedEmailPage()
        {
            viewingSubPage = true;
            PageStack.Instance.Navigate<CodeRedemptionWhyNeedEmailPage>();
        }

        public void ShowTermsAndConditionsPage()
        {
            viewingSubPage = true;
            PageStack.Instance.Navigate<CodeRedemptionTermsAndConditionsPage>();
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {

            viewingSubPage = false;

            CodeRedemptionUserDetailsNavigationParameters detailsParameters = parameters as CodeRedemptionUserDetailsNavigationParameters;
            if (detailsParameters != null)
            {
                // The fields are overwritten only when both values are present; otherwise the text
                // loaded in Awake or typed earlier remains.
                if (detailsParameters.UserName != null && detailsParameters.Email != null)
                {
                    NameInputField.text = detailsParameters.UserName;
                    EmailInputField.text = detailsParameters.Email;
                }

                codeReward = detailsParameters.CodeReward;

                // The listener of an earlier navigation is removed first, so one close press
                // sends the cancel record once.
                CloseButton.onClick.RemoveListener(cancelRecord);
                cancelRecord = () =>
                    {
                        // Reward data is read when Close is pressed, not when the page opens. For
                        // a code reward the record names the first entry of CodesToReedem,
                        // otherwise the first of TokenCodes, and FirstOrDefault gives null for an
                        // empty list.
                        RewardData rewardData = RewardData.ReadFromPrefs();

                        AnalyticsCommunication.SendRecord(
                        "Reward claim cancelled",
                        Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank().displayName,
                        codeReward ? rewardData.CodesToReedem.FirstOrDefault() : rewardData.TokenCodes.FirstOrDefault(),
                        rewardData.ReedemedCodes.Count,
                        rewardData.ReedemedTokenCodes.Count
                        );
                    };
                CloseButton.onClick.AddListener(cancelRecord);
                
                
            }

            // Runs after the fields may have been filled from the parameters, so Submit matches
            // the current contents.
            SubmitButton.interactable = IsFormValid();
        }
    }
}
