using System.Collections;
using System.Linq;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    /// <summary>
    /// Code entry page: reads a 13-character product code, rejects one already entered, redeems it
    /// with the backend, adds it to the pending codes and moves on to the claim.
    /// </summary>
    public class CodeRedemptionPage : PageContent
    {
        private const int CODE_LENGTH = 13;

        /// <summary>
        /// The redeemed code on its way to RewardData.AddCodeToReedem, which reads and clears it.
        /// </summary>
        public static string CodeToSendForward { get; set; } = string.Empty;

        public InputField CodeInputField;
        public Button RedeemButton;
        public Button WhereFindCodeButton;

        private bool viewingSubPage;

        public override string Title
        {
            get { return "REDEEM CODE"; }
        }

        /// <summary>
        /// The page stays on the stack only under its help and error pages, so the typed code
        /// survives the trip.
        /// </summary>
        public override bool CanStayOnStack
        {
            get { return viewingSubPage; }
        }

        public void Awake()
        {
            RedeemButton.onClick.AddListener(Redeem);
            WhereFindCodeButton.onClick.AddListener(() => ShowSubPage<CodeRedemptionWhereFindCodePage>(NavigationParameters.None));

            RedeemButton.interactable = IsCodeValid(NormaliseCode(CodeInputField.text));
            CodeInputField.onValueChanged.AddListener((text) =>
            {
                RedeemButton.interactable = IsCodeValid(NormaliseCode(text));
            });
        }

        /// <summary>
        /// Drops dashes and spaces and upper-cases the rest.
        /// </summary>
        private static string NormaliseCode(string text)
        {
            return new string(text.Where(c => c != '-' && !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
        }

        private static bool IsCodeValid(string code)
        {
            return code.Length == CODE_LENGTH && code.All(char.IsLetterOrDigit);
        }

        public void Redeem()
        {
            string code = NormaliseCode(CodeInputField.text);
            if (!IsCodeValid(code))
            {
                ShowSubPage<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(new BackendError("CODEINVALID", "A code has 13 letters and digits")));
                return;
            }

            code = Utilities.StringToCode(code);
            if (global::Rewards.RewardData.ReadFromPrefs().ContainsCode(code))
            {
                ShowSubPage<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(new BackendError("CODEUSED", "You have already entered this code")));
                return;
            }

            StartCoroutine(RedeemWithBackend(code));
        }

        private IEnumerator RedeemWithBackend(string code)
        {
            PopUp.PleaseWait.Show("CHECKING CODE");

            yield return BackendCommunication.CheckInternet(() =>
            {
                StartCoroutine(BackendCommunication.RedeemCode(code, (productIndex) =>
                {
                    PopUp.PleaseWait.Hide();
                    OnCodeRedeemed(code, productIndex);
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
        /// Keeps the code as pending, remembers its product for the details form, and opens the
        /// claim for it; this page then leaves the stack.
        /// </summary>
        private void OnCodeRedeemed(string code, int productIndex)
        {
            PlayerPrefs.SetInt("ProductIndex", productIndex);
            CodeToSendForward = code;
            global::Rewards.RewardData.ReadFromPrefs().AddCodeToReedem();
            CodeInputField.text = string.Empty;

            PageStack.Instance.Navigate<ConfirmClaimPage>(new CodeRedemptionUserDetailsNavigationParameters(true), true);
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
            // Coming back from a sub-page lets the page leave the stack again later.
            viewingSubPage = false;
        }
    }
}
