/*
 * Drives the running app through a fixture that starts the host, advances the engine with scripted
 * commands such as wait, click, key and show, and then checks which pages sit under
 * PageStack.Instance. Helpers find pages even when they are disabled. One helper reads the page
 * list's private prefab dictionary by reflection, so the number of loaded pages can be compared
 * with the records marked to load. Tests begin either with a fresh host, to watch the splash and
 * the loading, or at the home page, and every later step depends on the waits before it.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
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
		/// <summary>
		/// Single throws unless exactly one such page exists under the stack, so this also asserts
		/// there is no duplicate; passing true includes covered pages, which are kept inactive.
		/// </summary>
		private static GameObject PageObject<T>() where T : PageContent
		{
			return PageStack.Instance.GetComponentsInChildren<T>(true).Single().gameObject;
		}

		/// <summary>How many page prefabs the page list has loaded so far.</summary>
		private static int LoadedPages()
		{
			// The private m_Prefabs field is read by reflection, so renaming it or giving it a
			// type that is not an IDictionary breaks this helper with a null or cast exception.
			var loaded = (IDictionary)typeof(PagesList).GetField("m_Prefabs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Example.Scenes.PageList);
			return loaded.Count;
		}

		/// <summary>
		/// Only records with load set are counted, which is the number LoadedPages must reach once
		/// loading has finished.
		/// </summary>
		private static int PagesToLoad()
		{
			return Example.Scenes.PageList.pagesRecords.records.Count(r => r.load);
		}

		[Fact]
		public void StartPlaysTheSplashWhileThePagesLoadThenShowsHome()
		{
			Fixture.StartHost();
			// One second in, the first splash page is fully visible and the second is hidden.
			// Every page marked to load is already loaded, yet no PageStack exists, because home
			// is built only after the splash.
			Example.Program.Run("wait 1");
			var splash = Object.FindObjectOfType<Splash.SplashScreen>();
			Assert.NotNull(splash);
			Assert.Equal(1f, splash.m_Pages[0].m_PageCanvasGroup.alpha);
			Assert.Equal(0f, splash.m_Pages[1].m_PageCanvasGroup.alpha);
			Assert.Equal(PagesToLoad(), LoadedPages());
			Assert.Null(Object.FindObjectOfType<PageStack>());

			// After five more seconds the splash is destroyed and the show output begins with the
			// home page.
			string home = Fixture.Run("wait 5", "show");
			Assert.StartsWith("[InitialPage]", home);
			Assert.Contains("InitialPage/Missions [button]", home);
			Assert.Null(Object.FindObjectOfType<Splash.SplashScreen>());
		}

		[Fact]
		public void BatchLoadingLoadsAPartOfThePagesAfterEachSplashPage()
		{
			Fixture.StartHost();
			// Setting batchLoad before the first step, and stepping frame by frame until any
			// prefab appears, captures the size of the first batch alone.
			Example.Scenes.PageList.batchLoad = true;
			while (LoadedPages() == 0)
			{
				EngineLoop.Step();
			}
			// This is integer division, so with 5 pages to load the first batch must hold 2.
			Assert.Equal(PagesToLoad() / 2, LoadedPages());
			Assert.NotNull(Object.FindObjectOfType<Splash.SplashScreen>());
			// Six more seconds are enough to reach home, and by then every batch has loaded.
			Assert.StartsWith("[InitialPage]", Fixture.Run("wait 6", "show"));
			Assert.Equal(PagesToLoad(), LoadedPages());
		}

		[Fact]
		public void NavigatesByTypeAndByNameKeepingCoveredPagesDisabled()
		{
			Fixture.StartAtHome();
			// Navigating pushes the new page and keeps the covered home page in the hierarchy, but
			// inactive.
			PageStack.Instance.Navigate<MissionsPage>();
			Fixture.Run("wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
			Assert.False(PageObject<InitialPage>().activeSelf);

			// The error page shows the message carried by the BackendError inside the navigation
			// parameters.
			PageStack.Instance.Navigate<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(new BackendError("CODEUSED", "This code was used")));
			Assert.Contains("ErrorMessage: This code was used", Fixture.Run("wait 1", "show"));
			Fixture.Run("click CloseButton", "wait 1", "click ProfileButton", "wait 1");
			Assert.IsType<ProfilePage>(Fixture.TopPage());
			PageStack.Instance.Navigate("SettingsPage");
			Fixture.Run("wait 1");
			Assert.IsType<SettingsPage>(Fixture.TopPage());

			// Going back reactivates the covered profile page and removes the settings page
			// completely, so it is not found even among inactive children.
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
			// Escape on home opens ExitGamePage. Navigating onward from it removes it from the
			// stack instead of disabling it.
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<ExitGamePage>(Fixture.TopPage());
			PageStack.Instance.Navigate<MissionsPage>();
			Fixture.Run("wait 1");
			Assert.Empty(PageStack.Instance.GetComponentsInChildren<ExitGamePage>(true));

			// With these flag combinations, navigating to home and then to missions leaves exactly
			// those two pages under the stack, in that order.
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
			// While the PleaseWait overlay is showing, Escape does not go back. Once it is hidden,
			// Escape goes back again.
			PleaseWait.Show("Sending");
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Fixture.TopPage());
			PleaseWait.Hide();
			Fixture.Run("key Escape", "wait 1");
			Assert.IsType<InitialPage>(Fixture.TopPage());

			// On home, Escape opens the exit page, and a second Escape returns to home.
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
			// Both helper forms add listeners to the same button, so one click runs the counting
			// listener once and both navigations. The page added by name opens last and ends on
			// top, with a single SettingsPage left beneath it.
			button.AddListenerToPageButton<SettingsPage>(true);
			PageUtilities.AddListenerToPageButton(button, "PrivacyPolicyPage", false);
			Fixture.Run("click Button", "wait 1");
			Assert.Equal(1, clicks);
			Assert.IsType<PrivacyPolicyPage>(Fixture.TopPage());
			Assert.Single(PageStack.Instance.GetComponentsInChildren<SettingsPage>(true));
		}

		[Fact]
		public void TransitionsMoveThePageCallItsDelegateAndSetItsSortingLayer()
		{
			Fixture.StartAtHome();
			// At 0.1 s the page is between its start offset and its resting place and its content
			// group is partly faded. After 0.5 s more it rests at zero, fully opaque.
			PageStack.Instance.Navigate<BlurTestPage>(NavigationParameters.None, true, false, false);
			var blur = PageObject<BlurTestPage>().GetComponent<BlurTestPage>();
			var page = (RectTransform)blur.transform;
			Fixture.Run("wait 0.1");
			Assert.InRange(page.anchoredPosition.x, 1f, Screen.width - 1f);
			Assert.InRange(blur.contentGroup.alpha, 0.01f, 0.99f);
			Fixture.Run("wait 0.5");
			Assert.Equal(Vector2.zero, page.anchoredPosition);
			Assert.Equal(1f, blur.contentGroup.alpha);
			// The controller's TopPage layer is expected on the canvas, on the Frame sprite
			// renderer and on the Stamp sorting group.
			int top = SortingLayer.NameToID("TopPage");
			Assert.Equal(top, page.GetComponent<PageSortingLayerController>().SortingLayer.Value);
			Assert.Equal(top, page.GetComponent<Canvas>().sortingLayerID);
			Assert.Equal(top, page.Find("Frame").GetComponent<SpriteRenderer>().sortingLayerID);
			Assert.Equal(top, page.Find("Stamp").GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerID);
			Assert.Equal(new Vector4(187.5f, 333.5f, 0f, 0f), Shader.GetGlobalVector("_UIPageOffset"));

			// After going back with a transition, home is at the origin within 0.1 s and its
			// particle renderer is on the TopPage layer as well.
			PageStack.Instance.GoBack(NavigationParameters.None, true, true);
			Fixture.Run("wait 0.1");
			Assert.IsType<InitialPage>(Fixture.TopPage());
			Assert.Equal(Vector2.zero, ((RectTransform)PageObject<InitialPage>().transform).anchoredPosition);
			Assert.Equal(top, PageObject<InitialPage>().GetComponentInChildren<ParticleSystemRenderer>().sortingLayerID);

			// The exit page slides vertically: after 0.1 s its y lies between one screen height
			// below and zero, while its x stays at zero.
			Fixture.Run("key Escape", "wait 0.1");
			Assert.InRange(((RectTransform)PageObject<ExitGamePage>().transform).anchoredPosition.y, -Screen.height + 1f, -1f);
			Assert.Equal(0f, ((RectTransform)PageObject<ExitGamePage>().transform).anchoredPosition.x);
		}

		[Fact]
		public void OverlaysShowAndHideFromTheirResourcePrefabs()
		{
			Fixture.StartAtHome();
			bool cancelled = false;
			// The cancel callback passed to Show runs when the overlay's CancelButton is clicked,
			// and the click also hides the overlay.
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

			// After 2 s the loading indicator's morse code lies strictly between its end and start
			// x, and its audio is playing.
			SendingRequest.Show();
			Assert.True(SendingRequest.IsActive);
			var loading = Object.FindObjectOfType<LoadingIndicator>();
			Fixture.Run("wait 2");
			Assert.InRange(loading.morseCodeTransform.anchoredPosition.x, loading.morseCodeEndX + 1f, loading.morseCodeStartX - 1f);
			Assert.True(loading.morseCodeAudioSource.isPlaying);
			SendingRequest.Hide();
			Assert.False(SendingRequest.IsActive);

			// A 1 s fade-in gives an alpha near 0.5 at half time and 1 once it ends.
			ScreenFade.Instance.FadeIn(1f);
			Fixture.Run("wait 0.5");
			Assert.InRange(Graphics.LastDrawMaterial.GetFloat("_Alpha"), 0.4f, 0.6f);
			Fixture.Run("wait 1");
			Assert.Equal(1f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));
			ScreenFade.Instance.FadeOut(1f);
			Fixture.Run("wait 1.5");
			// Clearing the recorded material shows whether anything draws in the next frames.
			// After the fade-out nothing does, while SetFade draws again at the set alpha.
			Graphics.LastDrawMaterial = null;
			Fixture.Run("wait 0.1");
			Assert.Null(Graphics.LastDrawMaterial);
			ScreenFade.Instance.SetFade(0.5f);
			Fixture.Run("wait 0.1");
			Assert.Equal(0.5f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));
		}

		[Fact]
		public void ScreenFadeDrawsAgainAfterBeingDisabledAndEnabled()
		{
			Fixture.StartAtHome();
			// Disabling and re-enabling the component must not stop it drawing once a fade is set.
			ScreenFade.Instance.enabled = false;
			Fixture.Run("wait 0.1");
			ScreenFade.Instance.enabled = true;
			ScreenFade.Instance.SetFade(0.5f);
			Graphics.LastDrawMaterial = null;
			Fixture.Run("wait 0.1");
			Assert.Equal(0.5f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));
		}

		[Fact]
		public void HomeOffersWelcomeOnFirstRunRedeemAndExit()
		{
			// A new app session: the overlay fades once, then the dust plays.
			Fixture.StartHost();
			// At 5.8 s home's overlay is still shown and the dust is not playing. One second later
			// the overlay is gone and the dust plays.
			Fixture.Run("wait 5.8");
			var home = PageObject<InitialPage>().GetComponent<InitialPage>();
			Assert.True(home.Overlay.gameObject.activeSelf);
			Assert.False(home.dustParticles.particleSystems[0].isPlaying);
			Fixture.Run("wait 1");
			Assert.False(home.Overlay.gameObject.activeSelf);
			Assert.True(home.dustParticles.particleSystems[0].isPlaying);

			// The first Missions click opens WelcomePage. After going back, the second click opens
			// MissionsPage.
			Fixture.Run("click Missions", "wait 1");
			Assert.IsType<WelcomePage>(Fixture.TopPage());
			PageStack.Instance.GoBack(NavigationParameters.None);
			Fixture.Run("wait 1", "click Missions", "wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1", "click RedeemCode", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1", "key Escape", "wait 1");
			// The quit flag is cleared before and after the exit click, so no other test sees a
			// stale request.
			Application.QuitRequested = false;
			Fixture.Run("click Exit");
			Assert.True(Application.QuitRequested);
			Application.QuitRequested = false;
		}
		[Fact]
		public void CountdownCountsDownAndPlaysAgainAfterBeingDisabled()
		{
			Fixture.StartAtHome();
			// The countdown starts at 3 and shows 2 after 1.2 s. Disabling, re-enabling and
			// calling Play restart it at 3, and 3.2 s later its canvas group is fully transparent.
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
