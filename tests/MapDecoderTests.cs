/*
 * Drives MapDecoder from the missions page and checks map generation, the round states, path
 * drawing, scoring, losing, the HUD and sound, and the debug page. The constructor seeds Unity's
 * random generator so every test gets the same maps. Play reaches a running Beginner game by
 * clicks, while Open navigates straight to a chosen difficulty. PlayingRound and Until step the
 * engine frame by frame until a state is reached. Draw turns a list of MapPositions into press,
 * hover and release commands on tiles named by Tile. Winning routes come from MapPathFinder's
 * shortest safe path, and losing ones from ThroughABomb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Pages;
using Pages.Minigames;
using Pages.Minigames.MapDecoder;
using PagesSystem;
using UniRx;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>MapDecoder ("ARMY") reached from the missions page and played by drawing paths.</summary>
	public class MapDecoderTests
	{
		/// <summary>The same maps on every run.</summary>
		public MapDecoderTests()
		{
			// xUnit builds a new instance for each test, so the seed is set again before every
			// test.
			UnityEngine.Random.InitState(11);
		}

		[Fact]
		public void PrepareTakesTheChosenDifficultysLevelAndSpawnsTheFirstRound()
		{
			MapDecoderMinigame game = Play();
			Round round = game.RoundsManager.CurrentRound.Value;
			Assert.Equal(0, round.Number);
			// Beginner has a 90 s limit, maps 5 tiles wide, 3 bombs and 3 rounds.
			Assert.Equal(90f, game.GetComponent<TimeManager>().TimeLimit.Value);
			Assert.Equal(5, round.MapVisual.Map.Value.Width);
			Assert.Equal(3, round.MapVisual.Map.Value.Nodes.Count(n => n.Type == MapNodeType.Deadly));
			Assert.Contains("Hud/RoundsText: 1/3", Fixture.Run("show"));

			// Every difficulty has its level: Veteran's maps are 8 wide, with 10 bombs, 6 rounds, 120 s.
			game = Open(MinigameDifficulty.Veteran);
			Assert.Equal(8, game.RoundsManager.CurrentRound.Value.MapVisual.Map.Value.Width);
			Assert.Equal(10, game.RoundsManager.CurrentRound.Value.MapVisual.Map.Value.Nodes.Count(n => n.Type == MapNodeType.Deadly));
			Assert.Equal(120f, game.GetComponent<TimeManager>().TimeLimit.Value);
			Assert.Contains("Hud/RoundsText: 1/6", Fixture.Run("show"));
		}

		[Fact]
		public void MapsJoinOppositeEdgesByOneSafeRouteAndThePathFinderWalksTiles()
		{
			Map played = Play().RoundsManager.CurrentRound.Value.MapVisual.Map.Value;
			var maps = new List<Map> { played };
			// Every difficulty's map shapes, with 30 generated maps per shape, are checked
			// alongside the map of the game being played.
			foreach (DifficultyLevel level in Example.Scenes.Page<MissionsPage>().SaperMinigame.GetComponent<MapDecoderMinigame>().DifficultyLevels)
			{
				foreach (string text in level.MapShapes.SelectMany(s => s.MapShapes))
				{
					for (int i = 0; i < 30; i++)
					{
						// Each map asks for one walkable path. The asserts below require start and
						// end to differ in both X and Y.
						Map map = new MapGenerator().Generate(new MapGeneratorParameters
						{
							Shape = MapShape.CreateFromText(text), DeadlyNodesAmount = level.BombsAmount, WalkablePathsAmount = 1, MinStartEndAxisDistance = 1
						});
						Assert.Equal(level.BombsAmount, map.Nodes.Count(n => n.Type == MapNodeType.Deadly));
						maps.Add(map);
					}
				}
			}
			foreach (Map map in maps)
			{
				MapPosition start = map.StartPoint, end = map.EndPoint;
				// Start and end lie on opposite edges, either left and right or top and bottom.
				Assert.True(start.X == 0 && end.X == map.Width - 1 || end.X == 0 && start.X == map.Width - 1 ||
					start.Y == 0 && end.Y == map.Height - 1 || end.Y == 0 && start.Y == map.Height - 1);
				Assert.NotEqual(start.X, end.X);
				Assert.NotEqual(start.Y, end.Y);
				Assert.Equal(MapNodeType.Walkable, map.StartNode.Type);
				Assert.Equal(MapNodeType.Walkable, map.EndNode.Type);
				// A route that avoids every bomb must exist from start to end.
				Assert.NotEmpty(new MapPathFinder(map).FindShortestSafePath(start, end));

				MapPosition[] path = new MapPathFinder(map).FindPath(start, end).ToArray();
				Assert.Equal(start, path.First());
				Assert.Equal(end, path.Last());
				// Zip pairs each tile with the next. A step from (2,3) to (2,4) gives 1, while a
				// diagonal or a jump gives 2 or more and fails.
				Assert.All(path.Zip(path.Skip(1), (a, b) => Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y)), step => Assert.Equal(1, step));
				Assert.DoesNotContain(path, p => map[p].Type == MapNodeType.NonWalkable);
			}
		}

		[Fact]
		public void ARoundShowsItsBombsHidesThemAndTakesAPathDrawnToTheExit()
		{
			MapDecoderMinigame game = Play();
			Round round = game.RoundsManager.CurrentRound.Value;
			Map map = round.MapVisual.Map.Value;
			Assert.Equal(RoundState.ShowingMap, round.State.Value);
			// While the map is being shown, every bomb tile plays its showing animation; once play
			// begins, none does.
			Assert.All(round.MapVisual.MapNodeVisuals.Where(t => t.MapNode.Type == MapNodeType.Deadly), t => Assert.True(BombShown(t)));
			Until(() => round.State.Value == RoundState.Playing);
			Assert.DoesNotContain(round.MapVisual.MapNodeVisuals, BombShown);

			// Released before the exit: the path goes back to the start.
			MapPosition[] route = new MapPathFinder(map).FindShortestSafePath(map.StartPoint, map.EndPoint).ToArray();
			// Pressing on the start and hovering over the next tile gives a path of two tiles.
			Fixture.Run("press " + Tile(route[0]), "hover " + Tile(route[1]));
			Assert.Equal(2, round.PlayerPath.Path.Count);
			Fixture.Run("release " + Tile(route[0]), "wait 0.1");
			// After the release the path is back to its start tile alone, and a new draw can
			// begin.
			Assert.Equal(PlayerPathState.CanBeginDraw, round.PlayerPath.State.Value);
			Assert.Same(round.MapVisual[map.StartNode], round.PlayerPath.Path.Single());

			Draw(route);
			// Reaching the exit moves the round to Finishing first, before it turns to Success.
			Assert.Equal(RoundState.Finishing, round.State.Value);
			Until(() => round.State.Value == RoundState.Success);
			// The replay shows and fills every drawn tile, the exit (Path[0]) too.
			Assert.All(round.PlayerPath.Path, t => Assert.Equal(MapNodeVisualState.ShowPlayerPath, t.State.Value));
			Assert.Equal(1f, round.PlayerPath.Path[0].ProgressFill.Value);
			// The shortest safe route has no unnecessary steps and costs no life.
			Assert.Equal(0, round.UnnecessarySteps.Value);
			Assert.Equal(3, game.GetComponent<LifesManager>().Lifes.Value);
			// The next round, number 1, follows on its own.
			Until(() => game.RoundsManager.CurrentRound.Value.Number == 1);
		}

		[Fact]
		public void AGameWonOverEveryRoundScoresTimeAndLivesAndKeepsTheBest()
		{
			MapDecoderMinigame game = Play();
			MinigameResult? result = null;
			float timeLeft = 0f;
			// The result and the time left are captured when the game finishes, before the result
			// page or later frames change them.
			game.State.Where(s => s == MinigameState.Finished).Subscribe(_ =>
			{
				result = game.GetResult();
				timeLeft = game.GetComponent<TimeManager>().TimeLeft.Value;
			});
			for (int i = 0; i < 3; i++)
			{
				// Waits until round i is actually being played, past its bomb display, before
				// drawing.
				Round round = PlayingRound(game, i);
				Map map = round.MapVisual.Map.Value;
				Draw(new MapPathFinder(map).FindShortestSafePath(map.StartPoint, map.EndPoint).ToArray());
			}
			Until(() => result != null);
			Fixture.Run("wait 1");

			// Beginner's three rounds, numbered 0 to 2, and no round after them.
			Assert.Equal(2, game.RoundsManager.CurrentRound.Value.Number);
			Assert.Equal(3, game.RoundsManager.GetComponentsInChildren<Round>(true).Length);
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.True(result.Value.Success);
			// Worked with this formula: 70.6 s left gives (100 + 10 * 70 + 3 * 50) * 1 = 950, with
			// the seconds floored.
			int total = (100 + 10 * Mathf.FloorToInt(timeLeft) + 3 * 50) * 1;
			Assert.Equal(total, result.Value.ScoreBreakdown.GetTotalScore());
			Assert.Equal(total, ObscuredPrefs.GetInt("Highscore_MapDecoder"));
			// A win with every life kept counts one perfect game and completes both of these
			// challenges.
			Assert.Equal(1, ObscuredPrefs.GetInt("MapDecoderPerfectStreakCounter"));
			Assert.True(ObscuredPrefs.GetBool("Challenges/MapDecoderNoPersonLeftBehind"));
			Assert.True(ObscuredPrefs.GetBool("Challenges/MapDecoderAtoB"));
			Assert.Equal(1f, StatGathering.StatGatherScript.GetMinigameStat(typeof(MapDecoderMinigame).ToString()).StatList.First(s => s.StatKey == "Games Played").Value);
		}

		[Fact]
		public void AGameIsLostWhenTheLivesOrTheClockRunOut()
		{
			MapDecoderMinigame game = Play();
			// A stored highscore of 500 must survive a lost game.
			ObscuredPrefs.SetInt("Highscore_MapDecoder", 500);
			MinigameResult? result = null;
			game.State.Where(s => s == MinigameState.Finished).Subscribe(_ => result = game.GetResult());
			for (int i = 0; i < 3; i++)
			{
				// Three routes through a bomb cost all three lives and end the game before any
				// round is won.
				Draw(ThroughABomb(PlayingRound(game, i).MapVisual.Map.Value));
			}
			Until(() => result != null);
			Assert.Equal(0, game.GetComponent<LifesManager>().Lifes.Value);
			Assert.False(result.Value.Success);
			Assert.Equal(0, result.Value.ScoreBreakdown.GetTotalScore());
			Assert.Equal(500, ObscuredPrefs.GetInt("Highscore_MapDecoder"));

			game = Open(MinigameDifficulty.Beginner);
			result = null;
			game.State.Where(s => s == MinigameState.Finished).Subscribe(_ => result = game.GetResult());
			// 89 s of game time in 0.25 s steps stays just under the 90 s limit, so no result
			// exists yet. The next 1.5 s passes the limit.
			EngineLoop.Run(89f, 0.25f);
			Assert.Null(result);
			EngineLoop.Run(1.5f, 0.25f);
			Assert.False(result.Value.Success);
			// Running out of time ends the game while round 0 is still current.
			Assert.Equal(0, game.RoundsManager.CurrentRound.Value.Number);
		}

		[Fact]
		public void HudSoundsAndExplosionFollowTheGame()
		{
			MapDecoderMinigame game = Play();
			AudioSource[] sources = Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "AudioMasterSystem").ToArray();
			// The background music plays on an AudioMasterSystem source.
			Assert.Contains(sources, s => s.isPlaying && s.clip == game.BackgroundAudio.clip);
			Round round = PlayingRound(game, 0);
			// Matching on "01:2" tolerates the exact second shown.
			Assert.Contains("Hud/TimeLeftText: 01:2", Fixture.Run("show"));

			MapPosition[] route = ThroughABomb(round.MapVisual.Map.Value);
			Fixture.Run("press " + Tile(route[0]), "hover " + Tile(route[1]));
			// While the pointer is held down, the drawing sound loops.
			Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.loop && s.isPlaying && s.clip == round.PlayerPath.GetComponent<PlayerPathAudio>().DrawingAudio.clip);
			Fixture.Run("release " + Tile(route[0]));
			Draw(route);
			// Going through a bomb turns on the explosion effect, which is off again 1.2 s later.
			Until(() => ImageEffect_MapExplosion.Instance.enabled);
			Fixture.Run("wait 1.2");
			Assert.False(ImageEffect_MapExplosion.Instance.enabled);
			Until(() => round.State.Value == RoundState.Failure);
			Assert.Equal(2, game.GetComponent<LifesManager>().Lifes.Value);
			string hud = Fixture.Run("wait 1", "show");
			// With two lives left and one lost, the HUD reads "oox", and the round counter moves
			// on to 2/3.
			Assert.Contains("Hud/Lives: oox", hud);
			Assert.Contains("Hud/RoundsText: 2/3", hud);
		}

		[Fact]
		public void DebugPageTunesTheNextGamesAndTheBombDisplayTime()
		{
			try
			{
				Fixture.StartAtHome();
				Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "click SaperButton/Button", "wait 1", "click OpenDebug", "wait 1");
				Assert.IsType<MapDecoderMinigameDebug>(Fixture.TopPage());
				string page = Fixture.Run("click NextPreset", "show");
				// NextPreset moves from Beginner to Intermediate, whose preset has 4 rounds.
				Assert.Contains("CurrentPresetText: Intermediate", page);
				Assert.Contains("RoundsAmountText: Rounds Amount: 4", page);
				Assert.Contains("RoundsAmountText: Rounds Amount: 2", Fixture.Run("drag RoundsAmountSlider -3.5 0", "show"));
				// Dragging the sliders sets 2 rounds and a bomb display time of 1000 ms.
				Assert.Contains("Text: Bomb display time 1000ms", Fixture.Run("drag BombDisplayTimeSlider -4000 0", "show"));
				Fixture.Run("click UseDebugToggle", "click BackButton", "wait 1", "click StartMinigame", "wait 1", "click StartMinigame", "wait 4");

				MapDecoderMinigame game = Object.FindObjectOfType<MapDecoderMinigame>();
				// The next game takes the tuned values: 2 rounds, a 100 s limit and 1 s of bomb
				// display.
				Assert.Equal(2, game.RoundsManager.DifficultyLevel.RoundsAmount);
				Assert.Equal(100f, game.GetComponent<TimeManager>().TimeLimit.Value);
				Assert.Equal(1f, game.RoundsManager.RoundPrefab.ShowingMapDuration);
			}
			finally
			{
				// UseDebug is static, so it is cleared even when an assert fails, and later games
				// use the normal presets.
				MapDecoderMinigameDebug.UseDebug = false;
			}
		}

		/// <summary>Opens MapDecoder at Beginner from the missions page and plays up to the game's start.</summary>
		private static MapDecoderMinigame Play()
		{
			Fixture.StartAtHome();
			Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "click SaperButton/Button", "wait 1",
				"click StartMinigame", "wait 1", "click StartMinigame", "wait 3.5");
			var game = Object.FindObjectOfType<MapDecoderMinigame>();
			Assert.Equal(MinigameState.Playing, game.State.Value);
			return game;
		}

		/// <summary>Opens the minigame page at a difficulty as the test pages do, and sits through the countdown.</summary>
		private static MapDecoderMinigame Open(MinigameDifficulty difficulty)
		{
			Fixture.StartAtHome();
			// Navigating with explicit parameters skips the choose-difficulty and tutorial pages.
			PageStack.Instance.Navigate<MinigamePage>(new MinigamePageNavigationParameters(Example.Scenes.Page<MissionsPage>().SaperMinigame, difficulty));
			Fixture.Run("wait 3.5");
			return Object.FindObjectOfType<MapDecoderMinigame>();
		}

		private static Round PlayingRound(MapDecoderMinigame game, int number)
		{
			// Both the round number and its state are checked, because the previous round can
			// still be current for a few frames.
			Until(() => game.RoundsManager.CurrentRound.Value.Number == number && game.RoundsManager.CurrentRound.Value.State.Value == RoundState.Playing);
			return game.RoundsManager.CurrentRound.Value;
		}

		/// <summary>A route from the start through one of the bombs to the exit, crossing no tile twice.</summary>
		private static MapPosition[] ThroughABomb(Map map)
		{
			var finder = new MapPathFinder(map);
			// For each bomb, the path from start to bomb is joined to the path from bomb to exit,
			// and Skip(1) drops the bomb tile that both share. First keeps the first route with no
			// repeated tile and throws if no bomb gives one.
			return map.Nodes.Where(n => n.Type == MapNodeType.Deadly)
				.Select(bomb => finder.FindPath(map.StartPoint, bomb.Position).Concat(finder.FindPath(bomb.Position, map.EndPoint).Skip(1)).ToArray())
				.First(route => route.Distinct().Count() == route.Length);
		}

		/// <summary>Holds the pointer down on the start, moves it over each tile of the route, and lets go.</summary>
		private static void Draw(MapPosition[] route)
		{
			// The press goes on the first tile and every later tile is hovered in order. The
			// release command is sent to route[0] as well.
			Fixture.Run("press " + Tile(route[0]));
			foreach (MapPosition p in route.Skip(1))
			{
				Fixture.Run("hover " + Tile(p));
			}
			Fixture.Run("release " + Tile(route[0]));
		}

		private static string Tile(MapPosition p)
		{
			// Tile objects are named by position; for example, (3,1) gives "Tile3_1".
			return "Tile" + p.X + "_" + p.Y;
		}

		private static bool BombShown(MapNodeVisual tile)
		{
			// A bomb counts as shown while its Animator's IsShowing flag is set.
			return tile.GetComponentInChildren<MapNodeVisualBomb>().GetComponent<Animator>().GetBool("IsShowing");
		}

		/// <summary>Runs frames until the condition holds, for at most 20 s of game time.</summary>
		private static void Until(Func<bool> condition)
		{
			for (int frame = 0; frame < 600 && !condition(); frame++)
			{
				EngineLoop.Step();
			}
			// The condition is checked once more after the loop, so a timeout fails the test
			// instead of returning quietly.
			Assert.True(condition());
		}
	}
}
