using System.Linq;
using Pages;
using PagesSystem;
using PopUp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The start, the page stack, transitions, overlays and the home page (issue 4).</summary>
	public class PageSystemTests
	{
		private static GameObject PageObject<T>() where T : PageContent
		{
			return PageStack.Instance.GetComponentsInChildren<T>(true).Single().gameObject;
		}

		[Fact]
		public void StartPlaysTheSplashWhileThePagesLoadThenShowsHome()
		{
			Fixture.StartHost();
			Example.Program.Run("wait 1");
			var splash = Object.FindObjectOfType<Splash.SplashScreen>();
			Assert.NotNull(splash);
			Assert.Equal(1f, splash.m_Pages[0].m_PageCanvasGroup.alpha);
			Assert.Null(Object.FindObjectOfType<PageStack>());

			string home = Fixture.Run("wait 5", "show");
			Assert.StartsWith("[InitialPage]", home);
			Assert.Contains("InitialPage/Missions [button]", home);
			Assert.Null(Object.FindObjectOfType<Splash.SplashScreen>());
			Assert.NotNull(Example.Scenes.PageList.GetPage("MissionsPage"));
		}

		[Fact]
		public void BatchLoadingLoadsAPartOfThePagesPerSplashPage()
		{
			Fixture.StartHost();
			Example.Scenes.PageList.batchLoad = true;
			Assert.StartsWith("[InitialPage]", Fixture.Run("wait 6", "show"));
			Assert.NotNull(Example.Scenes.PageList.GetPage(typeof(SettingsPage)));
		}

		[Fact]
		public void NavigatesByTypeAndByNameKeepingCoveredPagesDisabled()
		{
			Fixture.StartAtHome();
			PageStack.Instance.Navigate<MissionsPage>();
			Fixture.Run("wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
			Assert.False(PageObject<InitialPage>().activeSelf);

			Fixture.Run("click ProfileButton", "wait 1");
			Assert.IsType<ProfilePage>(Fixture.TopPage());
			PageStack.Instance.Navigate("SettingsPage");
			Fixture.Run("wait 1");
			Assert.IsType<SettingsPage>(Fixture.TopPage());

			PageStack.Instance.GoBack(NavigationParameters.None);
			Fixture.Run("wait 1");
			Assert.IsType<ProfilePage>(Fixture.TopPage());
			Assert.True(PageObject<ProfilePage>().activeSelf);
			Assert.Empty(PageStack.Instance.GetComponentsInChildren<SettingsPage>(true));
		}

		[Fact]
		public void APageThatCannotStayLeavesTheStackAndClearingRebuildsIt()
		{
			Fixture.StartAtHome();
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<ExitGamePage>(Fixture.TopPage());
			PageStack.Instance.Navigate<MissionsPage>();
			Fixture.Run("wait 1");
			Assert.Empty(PageStack.Instance.GetComponentsInChildren<ExitGamePage>(true));

			PageStack.Instance.Navigate<InitialPage>(NavigationParameters.None, false, true, true);
			PageStack.Instance.Navigate<MissionsPage>(NavigationParameters.None, false, false, true);
			Fixture.Run("wait 1");
			Assert.Equal(new[] { "InitialPage", "MissionsPage" },
				PageStack.Instance.GetComponentsInChildren<PageContent>(true).Select(p => p.GetType().Name));
		}

		[Fact]
		public void GoesBackByButtonAndEscapeButNotWhileAnOverlayShows()
		{
			Fixture.StartAtHome();
			Fixture.Run("click RedeemCode", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1");
			Assert.IsType<InitialPage>(Fixture.TopPage());

			Fixture.Run("click RedeemCode", "wait 1");
			PleaseWait.Show("Sending");
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Fixture.TopPage());
			PleaseWait.Hide();
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<InitialPage>(Fixture.TopPage());

			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<ExitGamePage>(Fixture.TopPage());
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<InitialPage>(Fixture.TopPage());
		}

		[Fact]
		public void PageButtonsAddTheirNavigationToTheButton()
		{
			Fixture.StartAtHome();
			var button = new GameObject("Button").AddComponent<Button>();
			int clicks = 0;
			button.onClick.AddListener(() => clicks++);
			button.AddListenerToPageButton<SettingsPage>(true);
			PageUtilities.AddListenerToPageButton(button, "PrivacyPolicyPage", false);
			Fixture.Run("click Button", "wait 1");
			Assert.Equal(1, clicks);
			Assert.IsType<PrivacyPolicyPage>(Fixture.TopPage());
			Assert.Single(PageStack.Instance.GetComponentsInChildren<SettingsPage>(true));
		}

		[Fact]
		public void TransitionsSlideThePageInCallingItsDelegateThenComplete()
		{
			Fixture.StartAtHome();
			PageStack.Instance.Navigate<BlurTestPage>(NavigationParameters.None, true, false, false);
			var page = (RectTransform)PageObject<BlurTestPage>().transform;
			Fixture.Run("wait 0.1");
			Assert.InRange(page.anchoredPosition.x, 1f, Screen.width - 1f);
			Fixture.Run("wait 0.5");
			Assert.Equal(Vector2.zero, page.anchoredPosition);
			Assert.Equal(SortingLayer.NameToID("TopPage"), page.GetComponent<PageSortingLayerController>().SortingLayer.Value);

			PageStack.Instance.GoBack(NavigationParameters.None, true, true);
			Fixture.Run("wait 0.1");
			Assert.IsType<InitialPage>(Fixture.TopPage());
			Assert.Equal(Vector2.zero, ((RectTransform)PageObject<InitialPage>().transform).anchoredPosition);
		}

		[Fact]
		public void OverlaysShowAndHideFromTheirResourcePrefabs()
		{
			Fixture.StartAtHome();
			bool cancelled = false;
			PleaseWait.Show("Sending", true, () => cancelled = true);
			Assert.True(PleaseWait.IsActive);
			Assert.Contains("Sending", Fixture.Run("show"));
			Fixture.Run("click PleaseWait(Clone)/CancelButton");
			Assert.True(cancelled);
			Assert.False(PleaseWait.IsActive);

			PopUp.PopUp.Show("Saved");
			Assert.True(PopUp.PopUp.IsActive);
			Fixture.Run("click OkButton");
			Assert.False(PopUp.PopUp.IsActive);

			SendingRequest.Show();
			Assert.True(SendingRequest.IsActive);
			Assert.NotNull(Object.FindObjectOfType<LoadingIndicator>());
			SendingRequest.Hide();
			Assert.False(SendingRequest.IsActive);

			ScreenFade.Instance.FadeIn(1f);
			Fixture.Run("wait 0.5");
			Assert.InRange(Graphics.LastDrawMaterial.GetFloat("_Alpha"), 0.4f, 0.6f);
			Fixture.Run("wait 1");
			Assert.Equal(1f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));
			ScreenFade.Instance.FadeOut(1f);
			Fixture.Run("wait 1.5");
			Graphics.LastDrawMaterial = null;
			Fixture.Run("wait 0.1");
			Assert.Null(Graphics.LastDrawMaterial);
			ScreenFade.Instance.SetFade(0.5f);
			Fixture.Run("wait 0.1");
			Assert.Equal(0.5f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));
		}

		[Fact]
		public void HomeOffersWelcomeOnFirstRunRedeemAndExit()
		{
			// A new app session: the overlay fades once, then the dust plays.
			Fixture.StartHost();
			Fixture.Run("wait 5.8");
			var home = PageObject<InitialPage>().GetComponent<InitialPage>();
			Assert.True(home.Overlay.gameObject.activeSelf);
			Assert.False(home.dustParticles.particleSystems[0].isPlaying);
			Fixture.Run("wait 1");
			Assert.False(home.Overlay.gameObject.activeSelf);
			Assert.True(home.dustParticles.particleSystems[0].isPlaying);

			Fixture.Run("click Missions", "wait 1");
			Assert.IsType<WelcomePage>(Fixture.TopPage());
			PageStack.Instance.GoBack(NavigationParameters.None);
			Fixture.Run("wait 1", "click Missions", "wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1", "click RedeemCode", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1", "key Escape", "wait 1");
			Application.QuitRequested = false;
			Fixture.Run("click Exit");
			Assert.True(Application.QuitRequested);
			Application.QuitRequested = false;
		}
		[Fact]
		public void CountdownCountsDownAndPlaysAgainAfterBeingDisabled()
		{
			Fixture.StartAtHome();
			var countdown = Example.Prefabs.Scene<CountdownVisual>("Countdown");
			Assert.Equal("3", countdown.countdownText.text);
			Fixture.Run("wait 1.2");
			Assert.Equal("2", countdown.countdownText.text);
			countdown.gameObject.SetActive(false);
			countdown.gameObject.SetActive(true);
			countdown.Play();
			Assert.Equal("3", countdown.countdownText.text);
			Fixture.Run("wait 3.2");
			Assert.Equal(0f, countdown.canvasGroup.alpha);
		}
	}
}
