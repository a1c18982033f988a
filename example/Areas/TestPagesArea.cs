using Pages;
using Pages.Minigames.Transmission;
using PagesSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The Transmission minigame (kept in the missions page's radio field, whose button stays
	/// unwired), its debug page with the tuning panel, and the "TestPages" scene: the main scene
	/// with its page stack starting on Page1, whose two minigame buttons open Transmission and
	/// Codebreaker and whose debug button opens the Transmission debug page.
	/// </summary>
	public static class TestPagesArea
	{
		public static void Register()
		{
			Scenes.Page<MissionsPage>().RadioMinigame = Transmission();
			Resources.Register("Pages/TransmissionDebug", DebugPage());
			foreach (TestPage page in TestPages())
			{
				GameObject debug = Prefabs.Object("TransmissionDebug", page.transform);
				debug.AddComponent<Button>();
				debug.AddComponent<GoToPageButton>().PageName = "TransmissionDebug";
			}
			SceneManager.RegisterScene("TestPages", () =>
			{
				MissionsPage missions = Scenes.Page<MissionsPage>();
				foreach (TestPage page in TestPages())
				{
					page.Minigame1 = missions.RadioMinigame;
					page.Minigame2 = missions.CodebreakerMinigame;
				}
				Scenes.BuildScene("Page1");
			});
		}

		private static TestPage[] TestPages()
		{
			return new TestPage[] { Scenes.Page<Page1>(), Scenes.Page<Page2>(), Scenes.Page<Page3>(), Scenes.Page<Page4>() };
		}

		/// <summary>The minigame prefab: tuner bar prefab, bars parent, quality meter, timer and points.</summary>
		private static TransmissionMinigame Transmission()
		{
			var game = Prefabs.Create<TransmissionMinigame>("Transmission");
			var bar = (RegulatorBar)Prefabs.Add(game.RegulatorBarPrefab, typeof(RegulatorBar), 0);
			// Every tuner's target sits at the middle of its bar.
			bar.TargetMarkerPosition.transform.localPosition = Vector3.zero;
			bar.Marker.gameObject.AddComponent<RadioMarker>().Bar = bar;
			Readout(bar.gameObject).Bar = bar;
			Readout(game.QualityMeter.gameObject).Fill = game.QualityMeter.SignalMarker;
			Readout(game.TimerBackground.gameObject).Fill = game.TimerBackground;
			return game;
		}

		/// <summary>The debug page, holding the tuning panel.</summary>
		private static GameObject DebugPage()
		{
			return Scenes.GameModifierPage<TransmissionGameModifier>("TransmissionDebug", typeof(TranssmisionDebugPage)).transform.parent.gameObject;
		}

		private static View Readout(GameObject owner)
		{
			var view = owner.AddComponent<View>();
			view.Text = Prefabs.Object("Readout", owner.transform).AddComponent<Text>();
			return view;
		}

		/// <summary>
		/// Stands for what the screen draws and a Text cannot say: a tuner's marker and target
		/// positions, or how far an image is filled (the signal meter, the timer background).
		/// </summary>
		public class View : MonoBehaviour
		{
			public Text Text;
			public RegulatorBar Bar;
			public Image Fill;

			private void LateUpdate()
			{
				Text.text = Bar != null
					? string.Format("marker {0:0} target {1:0}", Bar.Marker.transform.localPosition.x, Bar.TargetMarkerPosition.transform.localPosition.x)
					: string.Format("{0:0}% filled", Fill.fillAmount * 100);
			}
		}
	}
}
