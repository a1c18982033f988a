using System.Linq;
using DebugHelpers;
using Pages;
using PagesSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The welcome page (slide sequence, video, double tap to skip), the settings, partners, privacy
	/// and blur test pages, and the home page's settings button, parallax background and debug
	/// panel (the hidden debug switch, the login button and name, the blur test and fade buttons),
	/// with the FPS counter and resolution changer in the main scene.
	/// </summary>
	public static class SettingsArea
	{
		/// <summary>How far each parallax layer of the home page moves for a tilt of 1 g.</summary>
		public static readonly float[] ParallaxMovement = { 10f, 20f, 40f };

		public static void Register()
		{
			WelcomePage();
			SettingsPage();
			PartnersPage();
			PrivacyPage();
			Heading(Scenes.Page<BlurTestPage>().contentGroup.transform, "BLUR TEST");
			HomePage();
			Scenes.SceneBuilt.Add(() => Prefabs.Scene<FpsCounter>("DebugTools", tools => tools.gameObject.AddComponent<ResolutionChanger>()));
		}

		/// <summary>
		/// The sequence (folder, welcome text, three slides) takes priority over the video player; the
		/// forward button continues, and a double tap on the page skips.
		/// </summary>
		private static void WelcomePage()
		{
			WelcomePage page = Scenes.Page<WelcomePage>();
			Call(page.ForwardButton.gameObject, page, "OnContinuePressed");

			WelcomePageSequence sequence = page.welcomePageSequence;
			Object.DestroyImmediate(sequence.folder.rectTransform.gameObject);
			sequence.folder.image.name = "Folder";
			sequence.folder = Slide(sequence.folder.image, 0f, "CLASSIFIED");
			sequence.images = new[] { 8f, -6f, 4f }.Select((angle, i) =>
				Slide(Prefabs.Object("Slide" + (i + 1), sequence.transform).AddComponent<Image>(), angle, "SLIDE " + (i + 1))).ToArray();
			AddCaption(sequence.textCanvasGroup.gameObject, "WELCOME, RECRUIT. YOUR MISSIONS AWAIT.").Group = sequence.textCanvasGroup;

			GameObject tap = Prefabs.Object("TapArea", page.transform);
			tap.AddComponent<TouchScreen>();
			var skip = tap.AddComponent<WelcomePageSkip>();
			skip.welcomePage = page;
			skip.skipMode = WelcomePageSkip.SkipMode.DoubleTapToSkip;
			Prefabs.Add(tap, typeof(WelcomePageSkip), 0);
		}

		private static WelcomePageSequence.WelcomePageImage Slide(Image image, float angle, string text)
		{
			AddCaption(image.gameObject, text).Image = image;
			return new WelcomePageSequence.WelcomePageImage { image = image, rectTransform = (RectTransform)image.transform, angle = angle };
		}

		/// <summary>
		/// The toggles show their state; the sign-in buttons start as for a signed-in player; the
		/// version label and reset button wait for debug mode, and the reset-welcome button is a debug
		/// object.
		/// </summary>
		private static void SettingsPage()
		{
			SettingsPage page = Scenes.Page<SettingsPage>();
			AddCaption(page.MusicToggle.gameObject, "MUSIC").Toggle = page.MusicToggle;
			AddCaption(page.SFXToggle.gameObject, "SOUND EFFECTS").Toggle = page.SFXToggle;
			page.Version.gameObject.SetActive(false);
			page.ResetGameButton.gameObject.SetActive(false);
			Call(page.debugWelcomeButton.gameObject, page, "ResetWelcome");
			page.debugWelcomeButton.gameObject.AddComponent<HideIfDebugIsNotActive>();
			page.gpgsLoginButton.AddComponent<Button>();
			Call(page.gpgsLoginButton, page, "LoginToSocialLeaderboard");
			page.gpgsLoginButton.SetActive(false);
			page.gpgsLogoutButton.AddComponent<Button>();
			Call(page.gpgsLogoutButton, page, "LogoutOfGPGS");
		}

		private static void PartnersPage()
		{
			PartnersPage page = Scenes.Page<PartnersPage>();
			Prefabs.Button(page, "Bletchley", "OpenBletchley");
			Prefabs.Button(page, "TNMOC", "OpenTNMOC");
			Prefabs.Button(page, "CSC", "OpenCSC");
		}

		/// <summary>The privacy page has no title bar, so it has a close button of its own that goes back.</summary>
		private static void PrivacyPage()
		{
			Transform page = Scenes.Page<PrivacyPolicyPage>().transform;
			Heading(page, "PRIVACY POLICY");
			Prefabs.Object("Close", page).AddComponent<Button>().gameObject.AddComponent<GoBackButton>();
		}

		private static void Heading(Transform content, string text)
		{
			Prefabs.Object("Heading", content).AddComponent<Text>().text = text;
		}

		/// <summary>The settings button, the parallax background behind the page, and the debug panel.</summary>
		private static void HomePage()
		{
			InitialPage page = Scenes.Page<InitialPage>();
			Prefabs.Object("Settings", page.transform).AddComponent<Button>().gameObject.AddComponent<GoToPageButton>().PageName = "SettingsPage";

			GameObject background = Prefabs.Object("Background", page.transform);
			background.transform.SetAsFirstSibling();
			var parallax = background.AddComponent<ParallaxBackground>();
			parallax.accelerationSmoothCount = 5;
			parallax.layers = ParallaxMovement.Select((movement, i) => new ParallaxBackground.ParallaxBackgroundLayer
			{
				rectTransform = (RectTransform)Prefabs.Object("Layer" + (i + 1), background.transform).transform,
				movementAmount = movement
			}).ToArray();

			var debug = (DebugMode)Prefabs.Add(Prefabs.Object("Debug", page.transform), typeof(DebugMode), 0);
			Prefabs.Object("Label", debug.LogButton.transform).AddComponent<Text>();
			debug.debugObjects = new[]
			{
				Prefabs.Button(debug, "BlurTest", "LoadBlurTest"),
				Prefabs.Button(debug, "FadeIn", "FadeInOverlay"),
				Prefabs.Button(debug, "FadeOut", "FadeOutOverlay"),
				Prefabs.Button(debug, "AudioCheck", "IsAudioPlaying")
			};
		}

		/// <summary>Wires a click on the object's button to the target's public method, as in the inspector.</summary>
		private static void Call(GameObject button, Component target, string method)
		{
			InspectorCall call = button.AddComponent<InspectorCall>();
			call.Target = target;
			call.Method = method;
		}

		private static Caption AddCaption(GameObject owner, string text)
		{
			var caption = owner.AddComponent<Caption>();
			caption.Text = Prefabs.Object("Caption", owner.transform).AddComponent<Text>();
			caption.Text.text = text;
			caption.Label = text;
			return caption;
		}

		/// <summary>
		/// Stands for what the screen shows and a Text cannot say: a toggle's state ("MUSIC ON"),
		/// or whether a picture is drawn or a group faded in (its caption shows only then).
		/// </summary>
		public class Caption : MonoBehaviour
		{
			public Text Text;
			public string Label;
			public Toggle Toggle;
			public Image Image;
			public CanvasGroup Group;

			private void LateUpdate()
			{
				if (Toggle != null)
				{
					Text.text = Label + (Toggle.isOn ? " ON" : " OFF");
				}
				else
				{
					Text.enabled = Image != null ? Image.enabled : Group.alpha > 0f;
				}
			}
		}

		/// <summary>
		/// Stands for the phone's touch screen over the page: a press on it is a finger on the
		/// screen (Input.touchCount 1) until it is released, and a click lasts one frame.
		/// </summary>
		public class TouchScreen : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
		{
			private bool m_Released;

			public void OnPointerDown(PointerEventData eventData)
			{
				m_Released = false;
				Input.SetTouchCount(1);
			}

			public void OnPointerUp(PointerEventData eventData)
			{
				m_Released = true;
			}

			private void LateUpdate()
			{
				if (m_Released)
				{
					m_Released = false;
					Input.SetTouchCount(0);
				}
			}

			private void OnDisable()
			{
				Input.SetTouchCount(0);
			}
		}
	}
}
