/*
 * Plays code redemption and reward claims through the UI, against BackendServer, whose issued
 * codes, reachability, claim limit, redeemed codes and claims each test sets or reads. xUnit
 * creates a new instance for every test, so the constructor gives each test a reset server, an
 * empty analytics log and a fresh start at home. Redeem enters a code from the home page, and Top
 * returns the page currently on top for the asserts.
 */
using System.Linq;
using Pages;
using PagesSystem;
using Rewards;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Code redemption, reward claims and the backend, played from the home page.</summary>
	public class RedemptionTests
	{
		/// <summary>
		/// Typed with dashes; the server keys its redeemed codes on the same letters without them.
		/// </summary>
		private const string Code = "ABCD-EFGHI-JKLM";

		public RedemptionTests()
		{
			BackendServer.Reset();
			AnalyticsService.Clear();
			Fixture.StartAtHome();
		}

		[Fact]
		public void CodeIsRedeemedFromHomeAndProfile()
		{
			// The second argument is what the test expects to be saved under ProductIndex and to
			// select the claim form's background.
			BackendServer.IssueCode(Code, 1);
			Fixture.Run("click RedeemCode", "wait 1", "click WhereFindCodeButton", "wait 1");
			Assert.IsType<CodeRedemptionWhereFindCodePage>(Top());
			// The lowercase, space-separated input with one letter missing leaves the Redeem
			// button off.
			Fixture.Run("click CloseButton", "wait 1", "type CodeInputField abcd efghi jkl");
			Assert.Contains("RedeemButton [button, off]", Fixture.Run("show"));

			// The full code in lowercase with spaces is accepted and saved in its uppercase,
			// dashed form.
			Fixture.Run("type CodeInputField abcd efghi jklm", "click RedeemButton", "wait 1");
			Assert.IsType<ConfirmClaimPage>(Top());
			Assert.Equal(new[] { Code }, RewardData.ReadFromPrefs().CodesToReedem);
			Assert.True(BackendServer.RedeemedCodes.ContainsKey("ABCDEFGHIJKLM"));
			Assert.Equal(1, PlayerPrefs.GetInt("ProductIndex"));

			// Turning off the welcome page lets Missions lead straight to the missions page.
			WelcomePage.ShowOnFirstTime = false;
			Fixture.Run("key Escape", "wait 1", "click Missions", "wait 1", "click ProfileButton", "wait 1", "click addCodeButton", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Top());
		}

		[Fact]
		public void RewardElementOpensConfirmClaimBehindItsDateLock()
		{
			BackendServer.IssueCode(Code);
			Redeem(Code);
			WelcomePage.ShowOnFirstTime = false;
			DebugHelpers.DebugMode.DebugModeState = false;
			Singleton<Profile.ProfileLevel>.Instance.AddExperience(750);
			Fixture.Run("key Escape", "wait 1", "click Missions", "wait 1", "click ProfileButton", "wait 1", "click ClaimButton", "wait 1");

			var page = Assert.IsType<ConfirmClaimPage>(Top());
			Assert.Equal(6, page.GetComponentsInChildren<RankElement>().Length);
			Assert.Equal("REACH Private\nTO EARN 15 MORE MINS", page.RankUpText.text);
			// The claim ring shows rank progress split into quarters: 750 / 1500 / 4 = 0.125.
			Assert.Equal(750f / 1500f / 4f, page.claimRing.ring.fillAmount, 3);
			// 2017-11-03 has passed, so the claim is open; the debug button shows only in debug mode.
			Assert.True(page.ClaimButton.interactable);
			Assert.Equal("CLAIM 0 MINS", page.ClaimButtonText.text);
			Assert.False(page.DebugButton.gameObject.activeInHierarchy);

			Fixture.Run("click ClaimButton", "wait 1");
			Assert.IsType<CodeRedemptionUserDetailsPage>(Top());
			// Entering the claim sends one "Reward claim entered" event, with the code as value2.
			var record = AnalyticsService.Records.Single(r => r.EventName == "Reward claim entered");
			Assert.Equal(Code, record.Parameters["value2"]);
		}

		[Fact]
		public void DetailsFormChecksItsFieldsAndCancelIsRecorded()
		{
			BackendServer.IssueCode(Code, 1);
			Redeem(Code);
			Fixture.Run("click ClaimButton", "wait 1");
			Assert.Equal("ProductBackground2", ((CodeRedemptionUserDetailsPage)Top()).Background.sprite.name);
			// The email has no domain ending, so with the terms ticked the Submit button stays
			// off.
			Fixture.Run("type NameInputField Ann", "type EmailInputField ann@example", "click TermsAndConditionsToggle");
			Assert.Contains("SubmitButton [button, off]", Fixture.Run("show"));
			// The email is now complete, but this second click unticks the terms, so Submit is
			// still off.
			Fixture.Run("type EmailInputField ann@example.com", "click TermsAndConditionsToggle");
			Assert.Contains("SubmitButton [button, off]", Fixture.Run("show"));
			Fixture.Run("click TermsAndConditionsToggle");
			Assert.Contains("SubmitButton [button]", Fixture.Run("show"));

			Fixture.Run("click CloseButton", "wait 1");
			// Closing the form returns to the initial page and records the cancel with the code.
			Assert.IsType<InitialPage>(Top());
			var record = AnalyticsService.Records.Single(r => r.EventName == "Reward claim cancelled");
			Assert.Equal(Code, record.Parameters["value2"]);
		}

		[Fact]
		public void ConfirmedClaimIsSentSavedAndPrefillsTheNextForm()
		{
			BackendServer.IssueCode(Code);
			BackendServer.IssueCode("ZZZZ-YYYYY-XXXX");
			Redeem(Code);
			Fixture.Run("click ClaimButton", "wait 1", "type NameInputField Ann", "type EmailInputField ann@example.com", "click TermsAndConditionsToggle",
				"click TermsAndConditionsViewButton", "wait 1");
			Assert.IsType<CodeRedemptionTermsAndConditionsPage>(Top());
			Fixture.Run("click CloseButton", "wait 1", "click EmailUsageExplanationButton", "wait 1");
			Assert.IsType<CodeRedemptionWhyNeedEmailPage>(Top());
			// Edit on the confirm page returns to the form with the email already filled in.
			Fixture.Run("click CloseButton", "wait 1", "click SubmitButton", "wait 1", "click EditButton", "wait 1");
			Assert.Equal("ann@example.com", ((CodeRedemptionUserDetailsPage)Top()).EmailInputField.text);

			// The form comes back with the name and email; the terms are ticked again.
			Fixture.Run("click TermsAndConditionsToggle", "click SubmitButton", "wait 1");
			Assert.Contains("NameText: Ann", Fixture.Run("show"));
			Fixture.Run("click ConfirmButton", "wait 1");
			Assert.Contains("Message: REWARD CLAIMED", Fixture.Run("show"));
			Assert.IsType<InitialPage>(Top());
			var claim = BackendServer.Claims.Single();
			// The claim is sent as a code, not a token, with the name and email typed.
			Assert.Equal(new object[] { true, Code, "Ann", "ann@example.com" }, new object[] { claim.IsCode, claim.CodeOrToken, claim.UserName, claim.Email });
			RewardData rewards = RewardData.ReadFromPrefs();
			// The claimed code moves from the codes to redeem to the redeemed codes, and the
			// claimed count becomes 1.
			Assert.Equal(new[] { Code }, rewards.ReedemedCodes);
			Assert.Empty(rewards.CodesToReedem);
			Assert.Equal(1, rewards.ClaimedRewards);

			Fixture.Run("click OkButton");
			Redeem("ZZZZ-YYYYY-XXXX");
			Fixture.Run("click ClaimButton", "wait 1");
			// The second code's form is filled in from the saved name and email.
			var form = (CodeRedemptionUserDetailsPage)Top();
			Assert.Equal("Ann", form.NameInputField.text);
			Assert.Equal("ann@example.com", form.EmailInputField.text);
		}

		[Fact]
		public void RedemptionErrorsLeadToTheirPages()
		{
			// At least one device check reached the server during the start in the constructor.
			Assert.True(BackendServer.DeviceChecks.Single().Value >= 1);
			BackendServer.IssueCode(Code);
			BackendServer.Reachable = false;
			Redeem(Code);
			Assert.IsType<CodeRedemptionNoSignalPage>(Top());
			Fixture.Run("click ContinueButton", "wait 1");
			// After the no-signal page, the redemption page still holds the typed code.
			Assert.Equal(Code, ((CodeRedemptionPage)Top()).CodeInputField.text);

			BackendServer.Reachable = true;
			// The last letter is changed, so the server does not know the code.
			Fixture.Run("type CodeInputField ABCD-EFGHI-JKLX", "click RedeemButton", "wait 1");
			Assert.Contains("ErrorMessage: This code is not valid", Fixture.Run("show"));

			// The code is redeemed first from another device, so this device gets the "already
			// used" error and saves nothing.
			BackendServer.RedeemCode("another-device", Code);
			Fixture.Run("click CloseButton", "wait 1", "type CodeInputField " + Code, "click RedeemButton", "wait 1");
			Assert.Contains("ErrorMessage: This code has already been used", Fixture.Run("show"));
			Assert.Empty(RewardData.ReadFromPrefs().CodesToReedem);
		}

		[Fact]
		public void ClaimErrorsKeepTheRewardPending()
		{
			BackendServer.IssueCode(Code);
			Redeem(Code);
			Fixture.Run("click ClaimButton", "wait 1", "type NameInputField Ann", "type EmailInputField ann@example.com",
				"click TermsAndConditionsToggle", "click SubmitButton", "wait 1");
			BackendServer.Reachable = false;
			Fixture.Run("click ConfirmButton", "wait 1");
			Assert.IsType<CodeRedemptionNoSignalPage>(Top());

			BackendServer.Reachable = true;
			BackendServer.ClaimLimitPerEmail = 1;
			// Another device has used up the one claim allowed for the same email, so this claim
			// is refused.
			BackendServer.ClaimReward("another-device", false, "NAVY2XP02", "Ann", "ann@example.com");
			Fixture.Run("click ContinueButton", "wait 1", "click ConfirmButton", "wait 1");
			Assert.Contains("ErrorMessage: This account has reached its limit of rewards", Fixture.Run("show"));
			Fixture.Run("click CloseButton", "wait 1");
			Assert.IsType<CodeRedemptionConfirmDataPage>(Top());
			// Both failures leave the code pending on the device.
			Assert.Equal(new[] { Code }, RewardData.ReadFromPrefs().CodesToReedem);

			// A code kept on this device is refused before the server is asked.
			Fixture.Run("key Escape", "wait 1");
			Redeem(Code);
			Assert.Contains("ErrorMessage: You have already entered this code", Fixture.Run("show"));
		}

		[Fact]
		public void RedeemCodeButtonCyclesProductsAndRevealsItsTooltip()
		{
			// Coming back to the home page starts the button afresh.
			Fixture.Run("click RedeemCode", "wait 1", "key Escape");
			// The tooltip's resting place and the first product are noted, so the animation can be
			// compared against them.
			var button = Object.FindObjectOfType<RedeemCodeButton>();
			Vector2 tooltipAt = button.tooltipRectTransform.anchoredPosition;
			Sprite first = button.productImage.sprite;
			Assert.Equal(0f, button.tooltipGroup.alpha);

			// Nothing changes for the first 4.9 s.
			Fixture.Run("wait 4.9");
			Assert.Equal(0f, button.tooltipGroup.alpha);
			Assert.Same(first, button.productImage.sprite);
			// By about 5.25 s the product has changed, the transition image holds the old sprite
			// part way through its fade, and the tooltip is fading in from the right of its
			// resting place.
			Fixture.Run("wait 0.35");
			Assert.NotSame(first, button.productImage.sprite);
			Assert.Same(first, button.productTransitionImage.sprite);
			Assert.InRange(button.productTransitionGroup.alpha, 0.01f, 0.99f);
			Assert.InRange(button.tooltipGroup.alpha, 0.01f, 0.99f);
			Assert.True(button.tooltipRectTransform.anchoredPosition.x > tooltipAt.x);

			// Half a second later the tooltip is fully shown at its place, and the transition
			// image is switched off.
			Fixture.Run("wait 0.5");
			Assert.Equal(1f, button.tooltipGroup.alpha);
			Assert.Equal(tooltipAt, button.tooltipRectTransform.anchoredPosition);
			Assert.False(button.productTransitionImage.enabled);
			// After 5 more seconds the cycle has come back to the first product.
			Fixture.Run("wait 5");
			Assert.Same(first, button.productImage.sprite);
		}

		[Fact]
		public void TooltipCutShortComesBackToItsPlace()
		{
			var button = Object.FindObjectOfType<RedeemCodeButton>();
			Vector2 tooltipAt = button.tooltipRectTransform.anchoredPosition;
			// Leaving home at 5.02 s cuts the tooltip's animation short, so it is off its place
			// while the redemption page is open.
			Fixture.Run("click RedeemCode", "wait 1", "key Escape", "wait 5.02", "click RedeemCode", "wait 1");
			Assert.NotEqual(tooltipAt, button.tooltipRectTransform.anchoredPosition);

			// Six seconds after returning home, the tooltip is back where it started.
			Fixture.Run("key Escape", "wait 6");
			Assert.Equal(tooltipAt, button.tooltipRectTransform.anchoredPosition);
		}

		/// <summary>From the home page: the Redeem code button, the code typed, Redeem, the answer.</summary>
		private static void Redeem(string code)
		{
			Fixture.Run("click RedeemCode", "wait 1", "type CodeInputField " + code, "click RedeemButton", "wait 1");
		}

		private static PageContent Top()
		{
			// Inactive pages are excluded, and the last active page in hierarchy order counts as
			// the top page.
			return PageStack.Instance.GetComponentsInChildren<PageContent>(false).Last();
		}
	}
}
