using System;
using System.Linq;
using Pages;
using Pages.Minigames.MapDecoder;
using Pages.Minigames.MapDecoder.Effects;
using Pages.Minigames.MapDecoder.UI;
using Pages.Minigames.MapDecoder.UI.Debug;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// MapDecoder ("ARMY"): the minigame prefab in the missions page's SaperMinigame field, with its
	/// difficulty levels and map shapes from the data files, the rounds manager, the round and tile
	/// prefabs, lives, clock and HUD; the explosion image effect on the main camera; and its debug
	/// page with the bomb-display-time slider.
	/// </summary>
	public static class MapDecoderArea
	{
		/// <summary>The difficulty levels, as the data files are named.</summary>
		private static readonly string[] Levels = { "Beginner", "Intermediate", "Hard", "Veteran" };

		/// <summary>The side of the square the map is drawn in.</summary>
		private const float MapSize = 600f;

		/// <summary>How long the explosion clip plays (the screen effect, a bomb's explosion).</summary>
		private const float ExplosionSeconds = 1f;

		public static void Register()
		{
			MapDecoderMinigame game = Minigame();
			Scenes.Page<MissionsPage>().SaperMinigame = game;
			Resources.Register("Pages/MapDecoderDebug", DebugPage(game));
			Scenes.SceneBuilt.Add(() =>
			{
				var effect = UnityEngine.Object.FindObjectOfType<Camera>().gameObject.AddComponent<ImageEffect_MapExplosion>();
				effect.enabled = false;
			});
		}

		/// <summary>
		/// The minigame: lives and clock beside it, the levels, the rounds manager holding the round
		/// prefab, and the HUD (a life point per life with their view, rounds "k/N", time left).
		/// </summary>
		private static MapDecoderMinigame Minigame()
		{
			GameObject go = Prefabs.Object("MapDecoder", Prefabs.Holder);
			LifesManager lifes = go.AddComponent<LifesManager>();
			TimeManager time = go.AddComponent<TimeManager>();
			var game = go.AddComponent<MapDecoderMinigame>();
			game.LifesAmount = 3;
			Transform levels = Prefabs.Object("DifficultyLevels", go.transform).transform;
			game.DifficultyLevels = Levels.Select(name => Level(name, levels)).ToArray();
			game.RoundsManager = Part<RoundsManager>(go.transform, "RoundsManager", rounds =>
			{
				rounds.DestroyDelay = 1f;
				rounds.NextRoundDelay = 0.5f;
				rounds.RoundPrefab = Round();
			});
			Prefabs.Add(game.RoundsManager.gameObject, typeof(RoundsManagerAudio), 0);
			Prefabs.Add(go, typeof(MapDecoderMinigame), 0);
			game.BackgroundPhotos.photos = Enumerable.Range(1, 3).Select(i => new Texture2D(4, 4) { name = "Army" + i }).ToArray();

			Transform hud = Prefabs.Object("Hud", go.transform).transform;
			hud.gameObject.AddComponent<LivesView>().Text = Prefabs.Object("Lives", hud).AddComponent<Text>();
			for (int i = 1; i <= game.LifesAmount; i++)
			{
				var point = Part<LifePoint>(hud, "Life" + i, life =>
				{
					life.PointNumber = i;
					life.LifesManager = lifes;
				});
				Clip(point, "HasLife", false, 0f, "PlayDrawCrossSound");
			}
			Part<RoundsText>(hud, "RoundsText", text => text.RoundsManager = game.RoundsManager);
			Part<TimeLeftText>(hud, "TimeLeftText", text => text.TimeManager = time);
			return game;
		}

		/// <summary>A difficulty level with its map shapes, read from the level's two data files.</summary>
		private static DifficultyLevel Level(string name, Transform parent)
		{
			return Part<DifficultyLevel>(parent, name, level =>
			{
				JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/MapDecoderDifficulty" + name).text, level);
				var shapes = Part<DifficultyLevelMapShapes>(level.transform, name + " maps", null);
				JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/MapDecoderMapShapes" + name).text, shapes);
				level.MapShapes = new[] { shapes };
			});
		}

		/// <summary>
		/// The round prefab: the map visual with its tile prefab, the player's path with its sound and
		/// input detector, the draw, preview and finish lines over the map, and the explosion.
		/// </summary>
		private static Round Round()
		{
			GameObject go = Prefabs.Object("Round", Prefabs.Holder);
			go.AddComponent<Animator>();
			var round = go.AddComponent<Round>();
			round.ShowingMapDuration = 2f;
			round.SuccessDelay = 0.5f;
			round.FailureDelay = 1f;
			round.MapVisual = Part<MapVisual>(go.transform, "MapVisual", map => map.MapNodeVisualPrefab = Tile());
			((RectTransform)round.MapVisual.transform).sizeDelta = new Vector2(MapSize, MapSize);
			round.PlayerPath = Part<PlayerPath>(go.transform, "PlayerPath", null);
			Prefabs.Add(round.PlayerPath.gameObject, typeof(PlayerPathAudio), 0);
			Part<PlayerPathInputDetector>(go.transform, "PlayerPathInputDetector", detector =>
			{
				detector.PlayerPath = round.PlayerPath;
				detector.MapVisual = round.MapVisual;
			});
			round.DrawPlayerPathLine = Line(round, "DrawPlayerPathLine", Color.white);
			round.PreviewPlayerPathLine = Line(round, "PreviewPlayerPathLine", Color.gray);
			round.FinishPlayerPathLine = Line(round, "FinishPlayerPathLine", Color.green);
			round.MapExplosionEffectController = Part<MapExplosionEffectController>(go.transform, "MapExplosionEffectController",
				explosion => explosion.gameObject.AddComponent<Animator>());
			Clip(round.MapExplosionEffectController, "Explosion", true, ExplosionSeconds, "OnExplodeEnd");
			Prefabs.Add(go, typeof(Round), 0);
			Prefabs.Add(go, typeof(RoundAnimator), 0);
			Prefabs.Add(go, typeof(RoundAudio), 0);
			var view = go.AddComponent<MapView>();
			view.MapVisual = round.MapVisual;
			view.Text = Prefabs.Object("MapView", go.transform).AddComponent<Text>();
			return round;
		}

		private static PlayerPathLine Line(Round round, string name, Color color)
		{
			return Part<PlayerPathLine>(round.transform, name, line =>
			{
				line.PlayerPath = round.PlayerPath;
				line.Color = color;
				line.Width = 10f;
			});
		}

		/// <summary>
		/// The tile prefab: the bomb, border, start and end markers and the path highlight, and the
		/// look that the round's map view reads.
		/// </summary>
		private static MapNodeVisual Tile()
		{
			var tile = Prefabs.Create<MapNodeVisual>("MapNodeVisual");
			tile.Spacing = 4f;
			var look = tile.gameObject.AddComponent<TileLook>();
			look.Border = Part<MapNodeVisualBorder>(tile.transform, "Border", border => border.gameObject.AddComponent<Image>()).GetComponent<Image>();
			look.Path = Part<MapNodeVisualPlayerPath>(tile.transform, "PlayerPath", null).Hover;
			look.StartMarker = Part<MapNodeVisualStart>(tile.transform, "Start", start => start.gameObject.AddComponent<Animator>()).GetComponent<Animator>();
			look.EndMarker = Part<MapNodeVisualEnd>(tile.transform, "End", end => end.gameObject.AddComponent<Animator>()).GetComponent<Animator>();
			var bomb = Part<MapNodeVisualBomb>(tile.transform, "Bomb", part => part.gameObject.AddComponent<Animator>());
			look.Bomb = bomb.GetComponent<Animator>();
			Clip(bomb, "Explode", true, 0f, "PlayExplodeSound");
			Clip(bomb, "Explode", true, ExplosionSeconds, "PlayDrawCrossSound");
			return tile;
		}

		/// <summary>
		/// The debug page: the preset buttons, a slider per value with its text, the use-debug
		/// toggle with its label, and the bomb-display-time slider over the minigame prefab's round. A slider is as
		/// many pixels wide as its range, so <c>drag</c> by dx sets it to dx from its middle value.
		/// </summary>
		private static GameObject DebugPage(MapDecoderMinigame game)
		{
			GameObject go = Prefabs.Object("MapDecoderDebug", Prefabs.Holder);
			((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			go.AddComponent<PageAnimator>().Duration = Scenes.PageTransitionSeconds;
			var page = go.AddComponent<MapDecoderMinigameDebug>();
			page.DifficultyPresets = game.DifficultyLevels;
			page.MapShapes = game.DifficultyLevels.SelectMany(l => l.MapShapes).ToArray();
			page.MapShapesSlider = Slider(page, "MapShapesSlider", "ChangeMapShape", 0, page.MapShapes.Length - 1);
			page.DifficultyMultiplierSlider = Slider(page, "DifficultyMultiplierSlider", "ChangeDifficultyMultiplier", 1, 10);
			page.BombsAmountSlider = Slider(page, "BombsAmountSlider", "ChangeBombsAmount", 0, 20);
			page.RoundsAmountSlider = Slider(page, "RoundsAmountSlider", "ChangeRoundsAmount", 1, 10);
			page.LifeAmountSlider = Slider(page, "LifeAmountSlider", "ChangeLifeAmount", 1, 5);
			page.TimeLimitSlider = Slider(page, "TimeLimitSlider", "ChangeTimeLimit", 10, 300);
			Prefabs.Add(go, typeof(MapDecoderMinigameDebug), 0);
			Prefabs.Object("Label", page.UseDebugToggle.transform).AddComponent<Text>().text = "Use debug values";
			PresetButton(page, "PreviousPreset", -1);
			PresetButton(page, "NextPreset", 1);

			Part<BombDisplayTimeSlider>(go.transform, "BombDisplayTimeSlider", slider =>
			{
				slider.MapDecoderMinigame = game;
				Range(slider.GetComponent<Slider>(), 0, 10000);
			});
			return go;
		}

		private static void PresetButton(MapDecoderMinigameDebug page, string name, int change)
		{
			GameObject button = Prefabs.Object(name, page.transform);
			button.AddComponent<Button>();
			var preset = button.AddComponent<PresetChange>();
			preset.Page = page;
			preset.Change = change;
		}

		/// <summary>A whole-number slider from min to max whose change calls the page's method.</summary>
		private static Slider Slider(MapDecoderMinigameDebug page, string name, string method, int min, int max)
		{
			var slider = Prefabs.Control<Slider>(page, name, method).GetComponent<Slider>();
			Range(slider, min, max);
			return slider;
		}

		private static void Range(Slider slider, int min, int max)
		{
			slider.wholeNumbers = true;
			slider.minValue = min;
			slider.maxValue = max;
			((RectTransform)slider.transform).sizeDelta = new Vector2(max - min, 20f);
		}

		/// <summary>The animation-clip event: the target's method when its animator's parameter turns to the value.</summary>
		private static void Clip(Component target, string parameter, bool value, float delay, string method)
		{
			var clip = target.gameObject.AddComponent<ClipEvent>();
			clip.Animator = target.GetComponent<Animator>();
			clip.Parameter = parameter;
			clip.Value = value;
			clip.Delay = delay;
			clip.Target = target;
			clip.Method = method;
		}

		/// <summary>A child with the component, set up before its other references are filled.</summary>
		private static T Part<T>(Transform parent, string name, Action<T> setUp) where T : Component
		{
			GameObject go = Prefabs.Object(name, parent);
			var part = go.AddComponent<T>();
			if (setUp != null)
			{
				setUp(part);
			}
			Prefabs.Add(go, typeof(T), 0);
			return part;
		}

		/// <summary>
		/// Stands for an event placed on an animation clip: when the animator's parameter turns to the
		/// value (the clip starts), the target's named method runs after the delay, in game time.
		/// </summary>
		public class ClipEvent : MonoBehaviour
		{
			public Animator Animator;
			public string Parameter;
			public bool Value;
			public float Delay;
			public Component Target;
			public string Method;

			private bool _wasOther;
			private float _left = -1f;

			private void Update()
			{
				if (Animator.GetBool(Parameter) != Value)
				{
					_wasOther = true;
				}
				else if (_wasOther)
				{
					_wasOther = false;
					_left = Delay;
				}
				if (_left >= 0f && (_left -= Time.deltaTime) < 0f)
				{
					Target.GetType().GetMethod(Method).Invoke(Target, null);
				}
			}
		}

		/// <summary>Stands for a preset button's call wired in the inspector: ChangePreset by its step.</summary>
		public class PresetChange : MonoBehaviour
		{
			public MapDecoderMinigameDebug Page;
			public int Change;

			private void Awake()
			{
				GetComponent<Button>().onClick.AddListener(() => Page.ChangePreset(Change));
			}
		}

		/// <summary>Stands for the life icons the screen draws: 'o' a life kept, 'x' one crossed out.</summary>
		public class LivesView : MonoBehaviour
		{
			public Text Text;

			private void LateUpdate()
			{
				Text.text = new string(GetComponentsInChildren<LifePoint>().Select(p => p.GetComponent<Animator>().GetBool("HasLife") ? 'o' : 'x').ToArray());
			}
		}

		/// <summary>
		/// Stands for what the screen draws of a round's map, one text row per map row, top row
		/// first (see <see cref="TileLook"/>).
		/// </summary>
		public class MapView : MonoBehaviour
		{
			public MapVisual MapVisual;
			public Text Text;

			private void LateUpdate()
			{
				Map map = MapVisual.Map.Value;
				if (map != null)
				{
					Text.text = string.Join("\n", Enumerable.Range(0, map.Height).Reverse().Select(y =>
						new string(Enumerable.Range(0, map.Width).Select(x => MapVisual[map[x, y]].GetComponent<TileLook>().Look()).ToArray())));
				}
			}
		}

		/// <summary>
		/// What a tile shows: 'o' a tile, '.' none (a wall), 'S' the start, 'E' the exit, 'B' a bomb
		/// shown, 'X' a bomb exploded, '+' lit on the player's path. The tile is named "Tile{x}_{y}"
		/// (x from the left, y from the bottom), so <c>hover</c> finds it.
		/// </summary>
		public class TileLook : MonoBehaviour
		{
			public Animator Bomb;
			public Animator StartMarker;
			public Animator EndMarker;
			public Image Path;
			public Image Border;

			private void Start()
			{
				MapPosition position = GetComponent<MapNodeVisual>().MapNode.Position;
				name = "Tile" + position.X + "_" + position.Y;
			}

			public char Look()
			{
				return Bomb.GetBool("Explode") ? 'X' : Bomb.GetBool("IsShowing") ? 'B' : StartMarker.GetBool("IsShowing") ? 'S' :
					EndMarker.GetBool("IsShowing") ? 'E' : Path.enabled ? '+' : Border.enabled ? 'o' : '.';
			}
		}
	}
}
