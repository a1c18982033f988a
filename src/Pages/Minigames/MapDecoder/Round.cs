/*
 * Runs one round of the map puzzle as a timed state machine on _state. It goes from PrepareMap to
 * ShowingMap after a short delay, then to Playing after ShowingMapDuration. Start wires the timed
 * transitions and the visual updates, generates a map and anchors the player's drawing at its
 * start node. When PlayerPath reports Finished, TryToFinish either resets the drawing or moves to
 * Finishing and starts FinishRound. FinishRound replays the drawn path, explodes on the first
 * deadly node and ends in Success or Failure. DifficultyLevel and IsFirstEverRound must be set
 * before Start runs, because the map and the delays are fixed there.
 */
using System;
using System.Collections;
using System.Linq;
using Pages.Minigames.MapDecoder.Effects;
using UniRx;
using UnityEngine;
using Audio;

namespace Pages.Minigames.MapDecoder
{
    public class Round : MonoBehaviour
    {
        /// <summary>
        /// Seconds spent in PrepareMap before the map is shown, on every round except the first,
        /// which waits 0.1 s instead.
        /// </summary>
        public const float MAP_PREPARE_PHASE = 0.841f;

        [NonSerialized]
        public DifficultyLevel DifficultyLevel;
        /// <summary>
        /// Round index assigned by the manager, counting from 0.
        /// </summary>
        public int Number;
        public bool IsFirstEverRound = true;
        public float ShowingMapDuration;
        public float SuccessDelay;
        public float FailureDelay;

        public MapVisual MapVisual;
        public PlayerPath PlayerPath;
        public PlayerPathLine DrawPlayerPathLine;
        public PlayerPathLine FinishPlayerPathLine;
        public PlayerPathLine PreviewPlayerPathLine;
        public MapExplosionEffectController MapExplosionEffectController;

        /// <summary>
        /// Outside on/off switch: the player can draw only while this is true and the state is
        /// Playing.
        /// </summary>
        public readonly ReactiveProperty<bool> IsActive = new ReactiveProperty<bool>(true);
        public IReadOnlyReactiveProperty<int> UnnecessarySteps { get { return _unnecessarySteps; } }
        public IReadOnlyReactiveProperty<RoundState> State { get { return _state; } }
        public AudioFileDetails SuccessAudio;

        private readonly ReactiveProperty<RoundState> _state = new ReactiveProperty<RoundState>(RoundState.PrepareMap);
        /// <summary>
        /// Stays -1 until a successful round stores how far the drawn path length is from the
        /// shortest safe path.
        /// </summary>
        private readonly ReactiveProperty<int> _unnecessarySteps = new ReactiveProperty<int>(-1);

        /// <summary>
        /// Limits the explosion to one call per round, because UpdatePlayerPathVisual runs on every
        /// frame of the reveal.
        /// </summary>
        private bool _explodeDone = false;


        private void Awake()
        {
        }

        private void Start()
        {
            // ReactiveProperty replays its current value on subscribe, so this handler and the
            // delayed transitions below also fire for the initial PrepareMap.
            _state.Subscribe(UpdateVisuals).AddTo(this);

            Observable.CombineLatest(_state, IsActive, CombineToPlayerIsActive)
                .Subscribe(UpdatePlayerIsActive).AddTo(this);

            // The delay length is picked once, here; changing IsFirstEverRound after Start does
            // not change it.
            _state
                .Where(s => s == RoundState.PrepareMap)
                .Delay(TimeSpan.FromSeconds(IsFirstEverRound ? 0.1f : MAP_PREPARE_PHASE))
                .Subscribe(_ => _state.Value = RoundState.ShowingMap)
                .AddTo(this);

            _state
                .Where(s => s == RoundState.ShowingMap)
                .Delay(TimeSpan.FromSeconds(IsFirstEverRound ? ShowingMapDuration + 3f : ShowingMapDuration))
                .Subscribe(_ => _state.Value = RoundState.Playing)
                .AddTo(this);

            // Passing true also emits once on subscribe. Each change in path length recolours the
            // nodes, so drawn nodes show the Path state during Playing.
            PlayerPath.Path.ObserveCountChanged(true)
                .Subscribe(_ =>
                {
                    UpdateVisuals(_state.Value);
                })
                .AddTo(this);

            PlayerPath.State
                .Where(s => s == PlayerPathState.Finished)
                .Subscribe(_ => TryToFinish())
                .AddTo(this);

            GenerateMap();
            ResetPlayerPathDraw();
        }

        private void UpdateVisuals(RoundState roundState)
        {
            if (roundState == RoundState.PrepareMap)
            {
                foreach (MapNodeVisual visual in MapVisual.MapNodeVisuals)
                {
                    visual.State.Value = MapNodeVisualState.PrepareMap;
                }

                DrawPlayerPathLine.Fill.Value = 0f;
                PreviewPlayerPathLine.Fill.Value = 0f;
                FinishPlayerPathLine.Fill.Value = 0f;
            }

            // PrepareMap and ShowingMap both hide all three path lines; only Playing shows the
            // drawing line.
            if (roundState == RoundState.ShowingMap)
            {
                foreach (MapNodeVisual visual in MapVisual.MapNodeVisuals)
                {
                    visual.State.Value = MapNodeVisualState.ShowingMap;
                }

                DrawPlayerPathLine.Fill.Value = 0f;
                PreviewPlayerPathLine.Fill.Value = 0f;
                FinishPlayerPathLine.Fill.Value = 0f;
            }
            else if (roundState == RoundState.Playing)
            {
                foreach (MapNodeVisual visual in MapVisual.MapNodeVisuals)
                {
                    visual.State.Value = PlayerPath.Path.Contains(visual) ? MapNodeVisualState.Path : MapNodeVisualState.Playing;
                }

                DrawPlayerPathLine.Fill.Value = 1f;
                PreviewPlayerPathLine.Fill.Value = 0f;
                FinishPlayerPathLine.Fill.Value = 0f;
            }
        }

        /// <summary>
        /// Example: Playing with IsActive false gives false, so turning the round off stops input
        /// without changing its state.
        /// </summary>
        private bool CombineToPlayerIsActive(RoundState roundState, bool isActive)
        {
            return roundState == RoundState.Playing && isActive;
        }

        private void UpdatePlayerIsActive(bool isPlayerActive)
        {
            PlayerPath.IsActive.Value = isPlayerActive;
        }

        private void TryToFinish()
        {
            // Ignores a second Finished signal that arrives after the round has left Playing.
            if (_state.Value != RoundState.Playing)
            {
                // Finished or failed.
                return;
            }

	        // Index 0 of the path is the node compared with the end node. A path that stops
	        // anywhere else is cleared and restarted from the start node.
	        if (PlayerPath.Path[0].MapNode == MapVisual.Map.Value.EndNode)
	        {
	            _state.Value = RoundState.Finishing;
	            StartCoroutine(FinishRound());
	        }
	        else
	        {
	            ResetPlayerPathDraw();
	        }
        }
        
        private void ResetPlayerPathDraw()
        {
            PlayerPath.ResetDraw(MapVisual[MapVisual.Map.Value.StartNode]);
        }

        private void GenerateMap()
        {
            // Pools the shape texts of every shape set in the difficulty and picks one at random.
            // Integer Random.Range excludes its upper bound, so the index stays in range, but at
            // least one shape text is needed.
            string[] shapesText = DifficultyLevel.MapShapes.SelectMany(d => d.MapShapes).ToArray();

            MapGenerator mapGenerator = new MapGenerator();
            // Asks for the difficulty's number of deadly nodes and a single walkable path.
            Map map = mapGenerator.Generate(new MapGeneratorParameters
            {
                DeadlyNodesAmount = DifficultyLevel.BombsAmount,
                Shape = MapShape.CreateFromText(shapesText[UnityEngine.Random.Range(0, shapesText.Length)]),
                WalkablePathsAmount = 1,
                MinStartEndAxisDistance = 1,
            });

            MapVisual.Map.Value = map;
        }

        private IEnumerator FinishRound()
        {
            float startTime = Time.time;
            float duration;

            PreviewPlayerPathLine.Fill.Value = 1f;

            foreach (MapNodeVisual visual in MapVisual.MapNodeVisuals)
            {
                visual.State.Value = MapNodeVisualState.BeforeShowPlayerPath;
            }

            // The reveal takes 0.1 s per node; for example, 8 nodes play over 0.8 s.
            duration = PlayerPath.Path.Count * 0.1f;

            // A deadly node anywhere on the path fails the round, even though the reveal stops at
            // the first one.
            bool failure = PlayerPath.Path.Any(n => n.MapNode.Type == MapNodeType.Deadly);

            // Drives the reveal once per frame, with progress rising from 0 towards 1.
            while (Time.time - startTime < duration)
            {
                UpdatePlayerPathVisual(Mathf.Clamp01((Time.time - startTime) / duration));
                yield return null;
            }

            // The loop can exit before progress reaches 1, so the final state is drawn explicitly.
            UpdatePlayerPathVisual(1f);

            foreach (MapNodeVisual visual in MapVisual.MapNodeVisuals)
            {
                if (visual.State.Value == MapNodeVisualState.BeforeShowPlayerPath)
                {
                }
            }

            if (failure)
            {
                yield return new WaitForSeconds(FailureDelay);
            }
            else
            {
                // On success, finds the shortest safe path from start to end so the extra steps
                // can be counted. For example, a shortest path of 5 and a drawn path of 7 gives 2.
                MapPathFinder mapPathFinder = new MapPathFinder(MapVisual.Map.Value);
                MapPosition[] shortestPath = mapPathFinder.FindShortestSafePath(MapVisual.Map.Value.StartPoint, MapVisual.Map.Value.EndPoint).ToArray();
                _unnecessarySteps.Value = Mathf.Abs(shortestPath.Length - PlayerPath.Path.Count);

                yield return new WaitForSeconds(SuccessDelay);

                if (!failure)
                {
                    AudioMasterSystem.PlayAudioOnce(this.SuccessAudio);
                }
            }

            // Setting the final state lets RoundsManager schedule the next round.
            _state.Value = failure ? RoundState.Failure : RoundState.Success;
        }

        /// <summary>
        /// Reveals path nodes from the last index down to index 0, so index Count-1 appears first.
        /// Example with 4 nodes at progress 0.5: index 3 is full, because (0.5-0)*4 clamps to 1,
        /// and index 2 is full at (0.5-0.25)*4 = 1. Index 1, whose threshold is 0.5, is not shown
        /// yet.
        /// </summary>
        private void UpdatePlayerPathVisual(float progress)
        {
            bool deadlyNodeFound = false;

            float deadlyFill = 0f;
            float continuedNodeRotation = 0f;

            for (int i = PlayerPath.Path.Count - 1; i >= 0; --i)
            {
                if (deadlyNodeFound)
                {
                    // Path presentation has been stopped, because of bomb.
                    continue;
                }

                // The node's reveal threshold in the range [0, 1). With 4 nodes, index 3 gets 0
                // and index 0 gets 0.75.
                float normalAt = (float)(PlayerPath.Path.Count - 1 - i) / PlayerPath.Path.Count;

                if (normalAt < progress)
                {
                    if (i < PlayerPath.Path.Count - 1)
                    {
                        // The rotation points from the previous node (i+1) to this one; the first
                        // revealed node keeps 0.
                        continuedNodeRotation = GetRotationFromNodes(i + 1, i);
                    }

                    PlayerPath.Path[i].ProgressFill.Value = Mathf.Clamp01((progress - normalAt) * PlayerPath.Path.Count);
                    PlayerPath.Path[i].State.Value = MapNodeVisualState.ShowPlayerPath;

                    PlayerPath.Path[i].ProgressRotation.Value = continuedNodeRotation;

                    if (PlayerPath.Path[i].MapNode.Type == MapNodeType.Deadly)
                    {
                        // Lower indexes are skipped from here on, so the reveal stops at the bomb
                        // and the finish line is held at this node's threshold.
                        deadlyFill = normalAt;
                        deadlyNodeFound = true;

                        if (!_explodeDone)
                        {
                            _explodeDone = true;
                            MapExplosionEffectController.Explode();
                        }
                    }
                }
            }

            // Example: with 4 nodes and a bomb at index 2, deadlyFill is 0.25, so the line stops
            // at 0.25 while progress runs on to 1.
            FinishPlayerPathLine.Fill.Value = deadlyNodeFound ? Mathf.Min(deadlyFill, progress) : progress;
        }

        /// <summary>
        /// Maps the step from node indexA to node indexB to a rotation in degrees. B one higher in
        /// Y gives 0, one lower gives 180, one higher in X gives -90 and one lower gives 90; any
        /// other pair gives 0.
        /// </summary>
        private float GetRotationFromNodes(int indexA, int indexB)
        {
            MapPosition positionA = PlayerPath.Path[indexA].MapNode.Position;
            MapPosition positionB = PlayerPath.Path[indexB].MapNode.Position;

            if (positionA.X == positionB.X && positionA.Y == positionB.Y - 1)
            {
                return 0f;
            }
            else if (positionA.X == positionB.X && positionA.Y == positionB.Y + 1)
            {
                return 180f;
            }
            else if (positionA.Y == positionB.Y && positionA.X == positionB.X - 1)
            {
                return -90f;
            }
            else if (positionA.Y == positionB.Y && positionA.X == positionB.X + 1)
            {
                return 90f;
            }

            return 0f;
        }
    }
}
