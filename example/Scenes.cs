using System;
using System.Collections.Generic;
using System.Linq;
using Audio;
using PagesSystem;
using Profile;
using Splash;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Registers the assets and the scene builders, as a build's asset database and scene list would:
	/// the splash scene and "Scene" (camera, canvas, page stack with its title bar, profile, audio,
	/// leaderboards), the page prefabs named by the page records, and the overlays.
	/// </summary>
	public static class Scenes
	{
		public const string First = "Splash";

		/// <summary>How long a page slides or fades in or out.</summary>
		public const float PageTransitionSeconds = 0.3f;

		/// <summary>Areas add to the main scene here; each runs once the scene's objects stand.</summary>
		public static readonly List<Action> SceneBuilt = new List<Action>();

		/// <summary>The page list that the splash loads and the page stack uses.</summary>
		public static PagesList PageList { get; private set; }

		public static void Register()
		{
			SceneBuilt.Clear();
			PageList = ScriptableObject.CreateInstance<PagesList>();
			PageList.name = "PagesList";
			PageList.pagesRecords = Prefabs.Asset<PagesRecordList>("PagesRecordList");
			RegisterPages();
			RegisterOverlays();
			Areas.Register();
			SceneManager.RegisterScene(First, BuildSplash);
			SceneManager.RegisterScene("Scene", () => BuildScene("InitialPage"));
		}

		/// <summary>A page prefab: the page's component on a screen-sized root that slides or fades.</summary>
		public static GameObject PagePrefab(string name, Type type)
		{
			GameObject page = Prefabs.Create(name, type).gameObject;
			((RectTransform)page.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			page.AddComponent<PageAnimator>().Duration = PageTransitionSeconds;
			return page;
		}

		/// <summary>
		/// A minigame's debug page prefab holding its tuning panel, whose rows, toggles and hide
		/// button sit on the panel's menu.
		/// </summary>
		public static T GameModifierPage<T>(string name, Type pageType) where T : Pages.Minigames.GameModifier
		{
			GameObject page = PagePrefab(name, pageType);
			var panel = (T)Prefabs.Add(Prefabs.Object(typeof(T).Name, page.transform), typeof(T), 0);
			Transform menu = panel.GameModificationMenu.transform;
			panel.HideModificationWindowButton.transform.SetParent(menu, false);
			foreach (Component control in panel.GetComponentsInChildren<Pages.ValueChangeUI>(true).Cast<Component>().Concat(panel.GetComponentsInChildren<Toggle>(true)))
			{
				control.transform.SetParent(menu, false);
			}
			return panel;
		}

		/// <summary>The prefab of a page, to change in place.</summary>
		public static T Page<T>() where T : PageContent
		{
			return Resources.Load<GameObject>("Pages/" + typeof(T).Name).GetComponent<T>();
		}

		private static void RegisterPages()
		{
			Type[] pageTypes = typeof(PageStack).Assembly.GetTypes()
				.Where(t => typeof(PageContent).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
			foreach (PagesRecordList.PageRecord record in PageList.pagesRecords.records)
			{
				string name = record.path.Split('/').Last();
				Type type = pageTypes.FirstOrDefault(t => t.Name == name);
				if (type != null)
				{
					Resources.Register(record.path, PagePrefab(name, type));
				}
			}
		}

		private static void RegisterOverlays()
		{
			Resources.Register("PopUp/PleaseWait", Overlay<PopUp.PleaseWait>("PleaseWait"));
			Resources.Register("PopUp/PopUp", Overlay<PopUp.PopUp>("PopUp"));
			GameObject loading = Overlay<PopUp.SendingRequest>("LoadingIndicator");
			var indicator = (LoadingIndicator)Prefabs.Add(loading, typeof(LoadingIndicator), 0);
			indicator.morseCodeAudioSource.clip = AudioClip.Create("Morse", 4f);
			Resources.Register("PopUp/LoadingIndicator", loading);
		}

		/// <summary>An overlay prefab: its own canvas on the top sorting layer.</summary>
		private static GameObject Overlay<T>(string name) where T : Component
		{
			var overlay = Prefabs.Create<T>(name);
			var canvas = overlay.gameObject.AddComponent<Canvas>();
			canvas.sortingLayerName = "TopPage";
			canvas.sortingOrder = 999;
			return overlay.gameObject;
		}

		/// <summary>Two splash pages that fade in and out while the page list loads.</summary>
		private static void BuildSplash()
		{
			Prefabs.Scene<SplashScreen>("Splash", splash =>
			{
				splash.m_PageList = PageList;
				splash.m_Pages = new[] { "Logo", "Credits" }.Select(name =>
				{
					var page = (SplashScreenPage)Prefabs.Add(Prefabs.Object(name, splash.transform), typeof(SplashScreenPage), 0);
					page.m_PageCanvasGroup = page.gameObject.AddComponent<CanvasGroup>();
					var content = Prefabs.Object("Content", page.transform).AddComponent<CanvasGroup>();
					content.gameObject.AddComponent<Text>().text = name;
					page.instructions = new[]
					{
						new SplashScreenPage.AnimationInstruction { canvasGroup = content, instructionType = SplashScreenPage.AnimationInstruction.InstructionType.FadeIn },
						new SplashScreenPage.AnimationInstruction { instructionType = SplashScreenPage.AnimationInstruction.InstructionType.Wait, waitDuration = 0.5f },
						new SplashScreenPage.AnimationInstruction { canvasGroup = content, instructionType = SplashScreenPage.AnimationInstruction.InstructionType.FadeOut }
					};
					return page;
				}).ToArray();
			});
		}

		/// <summary>
		/// The main scene: camera, profile, audio, leaderboards, and the page stack on a canvas,
		/// which starts on the named page.
		/// </summary>
		public static void BuildScene(string firstPageName)
		{
			Prefabs.Scene<Camera>("Main Camera", camera =>
			{
				camera.orthographic = true;
				camera.orthographicSize = Screen.height / 2f;
				camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10f);
				camera.gameObject.AddComponent<ScreenFade>().shader = Shader.Find("Hidden/ScreenFade");
			});
			Prefabs.Scene<EventSystem>("EventSystem");
			Prefabs.Scene<ProfileLevel>("ProfileLevel", profile =>
			{
				profile.Ranks = RankNames.Select(n => Prefabs.Asset<Rank>("Data/Ranks/" + n)).ToArray();
				profile.levelShields.shields = Enumerable.Range(1, 15).Select(i => Prefabs.Sprite("Shield" + i)).ToArray();
			});
			Prefabs.Scene<AudioLibrary>("AudioLibrary");
			Prefabs.Scene<Leaderboard.LeaderboardSelector>("LeaderboardSelector");

			Prefabs.Scene<Canvas>("Canvas", canvas =>
			{
				var rect = (RectTransform)canvas.transform;
				rect.sizeDelta = new Vector2(Screen.width, Screen.height);
				rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
				canvas.gameObject.AddComponent<GraphicRaycaster>();
				var stack = Prefabs.Add(Prefabs.Object("PageStack", canvas.transform), typeof(PageStack), 0) as PageStack;
				stack.PageList = PageList;
				stack.FirstPageName = firstPageName;
				stack.RootCanvas = canvas;
				stack.TitleText.gameObject.transform.SetParent(stack.TitleArea.transform, false);
				stack.TitleArea.transform.SetParent(stack.TitleBar.transform, false);
				stack.BackButton.gameObject.AddComponent<Button>();
				stack.BackButton.transform.SetParent(stack.TitleBar.transform, false);
				stack.ProfileButton.gameObject.AddComponent<Button>();
				stack.ProfileButton.gameObject.AddComponent<GoToPageButton>().PageName = "ProfilePage";
				stack.ProfileButton.transform.SetParent(stack.TitleBar.transform, false);
				stack.TitleBar.transform.SetParent(canvas.transform, false);
			});
			foreach (Action action in SceneBuilt)
			{
				action();
			}
		}

		private static readonly string[] RankNames =
			{ "Rank1Recruit", "Rank2Private", "Rank3Corporal", "Rank4Sergeant", "Rank5Lieutenant", "Rank6Captain" };

		/// <summary>The objects that <c>show</c> prints: the top page and any overlay that shows.</summary>
		public static IEnumerable<GameObject> ShownRoots()
		{
			PageStack stack = EngineLoop.AllGameObjects.Select(o => o.GetComponent<PageStack>()).FirstOrDefault(s => s != null && s.isActiveAndEnabled);
			if (stack == null)
			{
				return EngineLoop.AllGameObjects.Where(o => o.transform.parent == null && o.activeInHierarchy);
			}
			Page top = stack.GetComponentsInChildren<Page>(false).LastOrDefault();
			var shown = new List<GameObject>();
			if (top != null)
			{
				shown.Add(top.gameObject);
			}
			if (stack.TitleBar != null && stack.TitleBar.activeInHierarchy)
			{
				shown.Add(stack.TitleBar);
			}
			shown.AddRange(EngineLoop.AllGameObjects.Where(o => o.transform.parent == null && o.activeInHierarchy &&
				o.GetComponent<Canvas>() != null && o.name != "Canvas"));
			return shown;
		}
	}
}
