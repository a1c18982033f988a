/*
 * Plays the welcome, settings, partners and privacy pages, and checks the tips asset, the tilt
 * parallax and the debug tools, mostly starting from the home page. Audio mixer volumes and the
 * fake engine's opened links, tilt and last drawn material are read back to check the effects of
 * the clicks. Restart relaunches on the same data path to check what is saved. xUnit calls Dispose
 * after each test, which resets the static state that would otherwise reach the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Audio;
using DebugHelpers;
using Pages;
using Pages.Minigames.Codebreaker;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Tests
{
	/// <summary>The welcome, settings, partners and privacy pages, the tips, parallax, +/- rows and debug tools (issue 13).</summary>
	public class SettingsTests : IDisposable
	{
		/// <summary>Debug mode, the tilt and touches are the engine's statics: each test leaves them off.</summary>
		public void Dispose()
		{
			DebugMode._debugModeState = false;
			Input.SetAcceleration(Vector3.zero);
			Input.SetTouchCount(0);
		}

		private static float MixerVolume(string parameter)
		{
			float volume;
			// The assert fails the test when the mixer has no such exposed parameter, instead of
			// returning a default.
			Assert.True(AudioLibrary.Instance.Mixer.GetFloat(parameter, out volume));
			return volume;
		}

		private static void Restart(string dataPath)
		{
			Fixture.Relaunch(dataPath);
			Fixture.Run("wait 6");
		}

		[Fact]
		public void WelcomeShowsOnTheFirstRunPlaysItsSlidesAndContinuesToMissionsOnce()
		{
			Fixture.StartAtHome();
			Fixture.Run("click Missions", "wait 1");
			Assert.IsType<WelcomePage>(Fixture.TopPage());
			// The slides have not started right after the page opens; 10 seconds later they have
			// shown through to the third.
			Assert.DoesNotContain("SLIDE 1", Fixture.Run("show"));
			string slides = Fixture.Run("wait 10", "show");
			Assert.Contains("WELCOME, RECRUIT", slides);
			Assert.Contains("SLIDE 3", slides);

			Fixture.Run("click ForwardButton", "wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
			// Continuing clears ShowOnFirstTime, so the next Missions click goes straight to the
			// missions page.
			Assert.False(WelcomePage.ShowOnFirstTime);
			Fixture.Run("key Escape", "wait 1", "click Missions", "wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
		}

		[Fact]
		public void WithoutASequenceTheWelcomeVideoPlaysAndItsEndContinues()
		{
			Fixture.StartAtHome();
			// Removing the sequence from the welcome page makes it play its video instead, with
			// the background image off; the end of the video continues to missions.
			Example.Scenes.Page<WelcomePage>().welcomePageSequence = null;
			Fixture.Run("click Missions", "wait 1");
			var page = (WelcomePage)Fixture.TopPage();
			Assert.True(page.videoPlayer.isPlaying);
			Assert.False(page.background.enabled);
			Fixture.Run("wait 5");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
		}

		[Fact]
		public void ATapSkipsTheWelcomeOnlyWhenItFollowsAnotherWithinAThirdOfASecond()
		{
			Fixture.StartAtHome();
			// Taps half a second apart do not skip the welcome.
			Fixture.Run("click Missions", "wait 1", "click TapArea", "wait 0.5", "click TapArea", "wait 0.5");
			Assert.IsType<WelcomePage>(Fixture.TopPage());
			// Two taps 0.1 s apart skip to the missions page.
			Fixture.Run("click TapArea", "wait 0.1", "click TapArea", "wait 1");
			Assert.IsType<MissionsPage>(Fixture.TopPage());
		}

		[Fact]
		public void SettingsSoundSwitchesAreKeptAcrossRestartsAndItsLinksOpenTheirPages()
		{
			string dataPath = Fixture.StartAtHome();
			Fixture.Run("click Settings", "wait 1", "click MusicToggle", "click SFXToggle");
			// Switching each sound off sets its mixer volume to -80.
			Assert.Equal(-80f, MixerVolume(AudioMasterSystem.MusicVolumeParameter));
			Assert.Equal(-80f, MixerVolume(AudioMasterSystem.SFXVolumeParameter));

			// The terms page's close answers the back key, going back one page a press.
			foreach (var link in new[] { Tuple.Create("TermsAndConditions", typeof(CodeRedemptionTermsAndConditionsPage), "key Escape"),
				Tuple.Create("PrivacyPolicy", typeof(PrivacyPolicyPage), "click Close"), Tuple.Create("partnersButton", typeof(PartnersPage), "click BackButton") })
			{
				Fixture.Run("click " + link.Item1, "wait 1");
				Assert.IsType(link.Item2, Fixture.TopPage());
				Fixture.Run(link.Item3, "wait 1");
				Assert.IsType<SettingsPage>(Fixture.TopPage());
			}

			// After a restart the music stays off and the settings page reads both sounds as off;
			// switching music on again sets its volume back to 0.
			Restart(dataPath);
			Assert.Equal(-80f, MixerVolume(AudioMasterSystem.MusicVolumeParameter));
			string settings = Fixture.Run("click Settings", "wait 1", "show");
			Assert.Contains("MUSIC OFF", settings);
			Assert.Contains("SOUND EFFECTS OFF", settings);
			Fixture.Run("click MusicToggle");
			Assert.Equal(0f, MixerVolume(AudioMasterSystem.MusicVolumeParameter));
			Assert.True(AudioMasterSystem.MusicOn);
		}

		[Fact]
		public void SettingsSignsOutOfGooglePlayForGoodAndBackIn()
		{
			Fixture.StartAtHome();
			Assert.True(Social.localUser.authenticated);
			// Signing out is recorded as an explicit sign-out and shows the login button; signing
			// in again clears the record.
			Fixture.Run("click Settings", "wait 1", "click gpgsLogoutButton");
			Assert.False(Social.localUser.authenticated);
			Assert.True(GooglePlayAccountHelper.HasExplicitySignedOut);
			Assert.Contains("gpgsLoginButton [button]", Fixture.Run("show"));

			Fixture.Run("click gpgsLoginButton");
			Assert.True(Social.localUser.authenticated);
			Assert.False(GooglePlayAccountHelper.HasExplicitySignedOut);
			Assert.Contains("gpgsLogoutButton [button]", Fixture.Run("show"));
		}

		[Fact]
		public void InDebugModeSettingsShowsTheVersionAndResetsTheWelcomeAndTheGame()
		{
			Fixture.StartAtHome();
			Assert.DoesNotContain("Version", Fixture.Run("click Settings", "wait 1", "show"));
			// ShowDebug switches debug mode on; going past the welcome page here clears
			// ShowOnFirstTime before the debug button sets it again.
			Fixture.Run("key Escape", "wait 1", "click ShowDebug", "click Missions", "wait 1", "click ForwardButton", "wait 1", "key Escape", "wait 1");
			Assert.False(WelcomePage.ShowOnFirstTime);

			Assert.Contains("Version 1.0", Fixture.Run("click Settings", "wait 1", "show"));
			Fixture.Run("click debugWelcomeButton");
			Assert.True(WelcomePage.ShowOnFirstTime);
			// The music is switched off first, so that the reset can be seen to switch it back on.
			Fixture.Run("click MusicToggle", "click ResetGameButton");
			Assert.True(AudioMasterSystem.MusicOn);
		}

		[Fact]
		public void PartnersOpenTheirSitesAndThePrivacyPageClosesBack()
		{
			Fixture.StartAtHome();
			Fixture.Run("click Settings", "wait 1", "click partnersButton", "wait 1", "click Bletchley", "click TNMOC", "click CSC");
			// Only the last three opened links are compared, because earlier tests in the same run
			// may have opened others.
			Assert.Equal(new[] { "https://bletchleypark.org.uk/", "http://www.tnmoc.org/", "https://www.cybersecuritychallenge.org.uk/" },
				Application.OpenedUrls.Skip(Application.OpenedUrls.Count - 3));

			Fixture.Run("click BackButton", "wait 1", "click PrivacyPolicy", "wait 1");
			Assert.Contains("PRIVACY POLICY", Fixture.Run("show"));
			Fixture.Run("click Close", "wait 1");
			Assert.IsType<SettingsPage>(Fixture.TopPage());
		}

		[Fact]
		public void EachTipShowsOnceInOrderThenNoMore()
		{
			Fixture.StartHost();
			// The tips asset is loaded directly; StartHost is enough here, since no page is used.
			var tips = Example.Prefabs.Asset<DidYouKnowMessages>("Data/DidYouKnowMessages");
			var shownAt = new List<int>();
			var shown = new List<string>();
			// Each visit either shows a tip and marks it, or only counts the visit. With visits 0
			// and 1 counted, visit 2 shows the first tip, and every third visit shows the next.
			for (int visit = 0; visit < 30; visit++)
			{
				if (tips.CanShowMessage())
				{
					shownAt.Add(visit);
					shown.Add(tips.GetMessage().message);
					tips.MarkCurrentMessage();
				}
				else
				{
					tips.IncremenetMessageCounter();
				}
			}
			// Exactly five visits show a tip, and the tips come in list order; after the last one,
			// no visit shows a tip.
			Assert.Equal(new[] { 2, 5, 8, 11, 14 }, shownAt);
			Assert.Equal(tips.messages.Select(m => m.message), shown);
		}

		[Fact]
		public void TheHomeBackgroundLayersFollowTheSmoothedTilt()
		{
			Fixture.StartAtHome();
			var layers = UnityEngine.Object.FindObjectOfType<ParallaxBackground>().layers;
			Fixture.Run("tilt 0.5 0 -0.25");
			// The layers follow the tilt smoothly: right after the tilt, the first layer has moved
			// only a tenth of the way.
			Assert.Equal(0.1f * Example.SettingsArea.ParallaxMovement[0], layers[0].rectTransform.anchoredPosition.x, 3);
			Fixture.Run("wait 1");
			for (int i = 0; i < layers.Length; i++)
			{
				float movement = Example.SettingsArea.ParallaxMovement[i];
				// After a second each layer rests at the tilt times its own movement; x follows
				// the first tilt value and y follows the third.
				Assert.Equal(new Vector2(0.5f * movement, -0.25f * movement), layers[i].rectTransform.anchoredPosition);
			}
		}

		[Fact]
		public void DebugModeIsKeptAndShowsItsToolsOnlyWhileOn()
		{
			string dataPath = Fixture.StartAtHome();
			string home = Fixture.Run("show");
			Assert.DoesNotContain("LogButton", home);
			Assert.DoesNotContain("[GUI]", home);

			Fixture.Run("click ShowDebug");
			home = Fixture.Run("show");
			Assert.Contains("debug: Login: Player", home);
			Assert.Contains("LogButton/Label: Log out", home);
			Assert.Contains("fps:30.0", home);
			Assert.Contains("Resolution:375 667 60", home);
			// In debug mode the home page shows the login state, and its Log out button logs the
			// player out.
			Assert.Contains("User is not logged in", Fixture.Run("click LogButton", "show"));

			Fixture.Run("click BlurTest", "wait 1");
			Assert.IsType<BlurTestPage>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1", "click FadeIn", "wait 1.1");
			// The fade buttons drive the "_Alpha" of the last drawn material to 1 and then to 0,
			// each within 1.1 s.
			Assert.Equal(1f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));
			Fixture.Run("click FadeOut", "wait 1.1");
			Assert.Equal(0f, Graphics.LastDrawMaterial.GetFloat("_Alpha"));

			Restart(dataPath);
			// Debug mode is kept across the restart. ShowDebug then switches it off, which hides
			// the tools on home and in settings.
			Assert.Contains("BlurTest [button]", Fixture.Run("show"));
			Fixture.Run("click ShowDebug");
			home = Fixture.Run("show");
			Assert.DoesNotContain("BlurTest", home);
			Assert.DoesNotContain("[GUI]", home);
			Assert.DoesNotContain("debugWelcomeButton", Fixture.Run("click Settings", "wait 1", "show"));
		}
	}
}
