using DebugHelpers;
using Pages;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Code redemption and reward claims: the animated redeem-code button on the home page, the
	/// claim page's rank tiles, ring and rank-up text, and the labels, fields and close buttons of
	/// the redemption, details, confirmation, help and error pages.
	/// </summary>
	public static class RedemptionArea
	{
		/// <summary>The ranks of the main scene's profile; the claim page holds a tile place for each.</summary>
		private const int RankCount = 6;

		public static void Register()
		{
			RedeemCodeButton();
			CodeEntry();
			ConfirmClaim();
			UserDetails();

			CodeRedemptionConfirmDataPage confirm = Scenes.Page<CodeRedemptionConfirmDataPage>();
			Label(confirm.ConfirmButton, "CONFIRM");
			Label(confirm.EditButton, "EDIT");

			CodeRedemptionCodeIsInvalid invalid = Scenes.Page<CodeRedemptionCodeIsInvalid>();
			Label(invalid.CloseButton, "OK");

			CodeRedemptionNoSignalPage noSignal = Scenes.Page<CodeRedemptionNoSignalPage>();
			Label(noSignal, "NO SIGNAL: CHECK YOUR CONNECTION");
			Label(noSignal.ContinueButton, "CONTINUE");

			CodeRedemptionTermsAndConditionsPage terms = Scenes.Page<CodeRedemptionTermsAndConditionsPage>();
			Label(terms, "TERMS AND CONDITIONS");
			Close(terms.CloseButton);

			CodeRedemptionWhyNeedEmailPage whyEmail = Scenes.Page<CodeRedemptionWhyNeedEmailPage>();
			Label(whyEmail, "WE SEND YOUR REWARD TO YOUR EMAIL");
			Close(whyEmail.CloseButton);

			CodeRedemptionWhereFindCodePage whereCode = Scenes.Page<CodeRedemptionWhereFindCodePage>();
			Label(whereCode, "THE CODE IS PRINTED INSIDE THE PACK");
			Close(whereCode.CloseButton);
		}

		/// <summary>
		/// The home page's Redeem code button cycles two product packs and reveals its tooltip; the
		/// overlay image and its fade group are one object, as are the tooltip and its group.
		/// </summary>
		private static void RedeemCodeButton()
		{
			GameObject redeem = Scenes.Page<InitialPage>().RedeemCode.gameObject;
			var button = redeem.AddComponent<RedeemCodeButton>();
			button.products = new[] { Prefabs.Sprite("ProductPack1"), Prefabs.Sprite("ProductPack2") };

			GameObject transition = Prefabs.Object("ProductTransition", redeem.transform);
			button.productTransitionImage = transition.AddComponent<Image>();
			button.productTransitionGroup = transition.AddComponent<CanvasGroup>();

			Text tooltip = Label(button, "GOT A CODE? REDEEM IT HERE");
			tooltip.name = "Tooltip";
			button.tooltipGroup = tooltip.gameObject.AddComponent<CanvasGroup>();
			button.tooltipRectTransform = (RectTransform)tooltip.transform;

			Prefabs.Add(redeem, typeof(RedeemCodeButton), 0);
			button.productImage.sprite = button.products[0];
		}

		private static void CodeEntry()
		{
			CodeRedemptionPage page = Scenes.Page<CodeRedemptionPage>();
			Field(page.CodeInputField, "ENTER YOUR 13-CHARACTER CODE");
			Label(page.RedeemButton, "REDEEM");
			Label(page.WhereFindCodeButton, "WHERE IS MY CODE?");
		}

		/// <summary>
		/// A tile place per rank with the tile as a separate prefab (its unlocked mark starts off),
		/// a reward-time mark per rank after the first, the ring, and the button texts. The debug
		/// button shows only in debug mode.
		/// </summary>
		private static void ConfirmClaim()
		{
			ConfirmClaimPage page = Scenes.Page<ConfirmClaimPage>();
			page.RankElement.transform.SetParent(Prefabs.Holder, false);
			page.RankElement.UnlockedHolder.AddComponent<Text>().text = "UNLOCKED";
			page.RankElement.UnlockedHolder.SetActive(false);

			Transform tiles = Prefabs.Object("RankTiles", page.transform).transform;
			page.rankContainers = new RectTransform[RankCount];
			page.TimeRewards = new CanvasGroup[RankCount - 1];
			for (int i = 0; i < RankCount; i++)
			{
				page.rankContainers[i] = (RectTransform)Prefabs.Object("Rank" + (i + 1), tiles).transform;
				if (i > 0)
				{
					page.TimeRewards[i - 1] = Prefabs.Object("TimeReward" + i, page.rankContainers[i]).AddComponent<CanvasGroup>();
					page.TimeRewards[i - 1].alpha = 0f;
				}
			}

			page.RankUpString = "REACH {0}<br>TO EARN {1} MORE MINS";
			page.ClaimButtonText.transform.SetParent(page.ClaimButton.transform, false);
			page.DebugButton.gameObject.AddComponent<HideIfDebugIsNotActive>();
			Label(page.DebugButton, "DEBUG CLAIM");
		}

		/// <summary>The form's fields and buttons, the two product backgrounds, and Close going back.</summary>
		private static void UserDetails()
		{
			CodeRedemptionUserDetailsPage page = Scenes.Page<CodeRedemptionUserDetailsPage>();
			page.BackgroundTypes = new[] { Prefabs.Sprite("ProductBackground1"), Prefabs.Sprite("ProductBackground2") };
			Field(page.NameInputField, "NAME");
			Field(page.EmailInputField, "EMAIL");
			Label(page.TermsAndConditionsToggle, "I ACCEPT THE TERMS AND CONDITIONS");
			Label(page.SubmitButton, "SUBMIT");
			Label(page.EmailUsageExplanationButton, "WHY DO WE NEED YOUR EMAIL?");
			Label(page.TermsAndConditionsViewButton, "TERMS AND CONDITIONS");
			Close(page.CloseButton);
		}

		/// <summary>A text child named "Label".</summary>
		public static Text Label(Component owner, string text)
		{
			Text label = Prefabs.Object("Label", owner.transform).AddComponent<Text>();
			label.text = text;
			return label;
		}

		/// <summary>An input field's text label, and a placeholder shown while it is empty.</summary>
		public static void Field(InputField field, string placeholder)
		{
			field.textComponent = Prefabs.Object("Text", field.transform).AddComponent<Text>();
			Text hint = Prefabs.Object("Placeholder", field.transform).AddComponent<Text>();
			hint.text = placeholder;
			field.placeholder = hint;
		}

		/// <summary>A close button that goes back, as the prefab's GoBackButton does.</summary>
		public static void Close(Button button)
		{
			button.gameObject.AddComponent<GoBackButton>();
			Label(button, "CLOSE");
		}
	}
}
