/*
 * Holds the path a player draws across map node visuals, together with its drawing state. The path
 * is stored head-first: index 0 is the most recently reached cell and the last index is the start.
 * ResetDraw must run first to place the start. BeginDraw, DrawTo and EndDraw then move the state
 * through CanBeginDraw, Drawing and Finished, and each acts only while IsActive is true.
 */
using System.Linq;
using UnityEngine;
using UniRx;

namespace Pages.Minigames.MapDecoder
{
    public class PlayerPath : MonoBehaviour
    {
        private readonly ReactiveCollection<MapNodeVisual> _path = new ReactiveCollection<MapNodeVisual>();
        private readonly ReactiveProperty<PlayerPathState> _state = new ReactiveProperty<PlayerPathState>();
        public readonly ReactiveProperty<bool> IsActive = new ReactiveProperty<bool>();

        public IReadOnlyReactiveCollection<MapNodeVisual> Path { get { return _path; } }
        public IReadOnlyReactiveProperty<PlayerPathState> State { get { return _state; } }

        public void ResetDraw(MapNodeVisual start)
        {
            _path.Clear();
            _path.Add(start);
            _state.Value = PlayerPathState.CanBeginDraw;
        }

        public void BeginDraw()
        {
            if(_state.Value == PlayerPathState.CanBeginDraw && IsActive.Value)
            { 
                _state.Value = PlayerPathState.Drawing;
            }
        }

        public void DrawTo(MapNodeVisual mapNodeVisual)
        {
            if (_state.Value != PlayerPathState.Drawing || !IsActive.Value)
            {
                return;
            }

            if (mapNodeVisual.MapNode.Type == MapNodeType.NonWalkable)
            {
                return;
            }

            // Path[0] is the head, so reaching it again adds nothing.
            if (mapNodeVisual == _path[0])
            {
                return;
            }

            // A target that is not adjacent, such as a diagonal cell, is bridged with FindPath
            // from the head. Index 0 of that route is the head itself and is skipped. An
            // unreachable target gives an empty route and adds nothing.
            if (!AreNeighbourNodes(mapNodeVisual, _path[0]))
            {
                var pathFinder = new MapPathFinder(mapNodeVisual.MapNode.Map);
                var toCell = pathFinder.FindPath(_path[0].MapNode.Position, mapNodeVisual.MapNode.Position).ToArray();
                for (int i = 1; i < toCell.Length; i++)
                {
                    AddNodeToPath(mapNodeVisual.MapVisual[mapNodeVisual.MapNode.Map[toCell[i]]]);
                }
            }
            else
            {
                AddNodeToPath(mapNodeVisual);
            }
        }

        /// <summary>
        /// Backtracking: if the cell is already on the path, everything drawn after it is dropped.
        /// Example: with path [C, B, A] and head C, drawing to B leaves [B, A]. Otherwise the cell
        /// becomes the new head.
        /// </summary>
        private void AddNodeToPath(MapNodeVisual mapNodeVisual)
        {
            if (_path.Contains(mapNodeVisual))
            {
                while (_path[0] != mapNodeVisual)
                {
                    _path.RemoveAt(0);
                }
            }
            else
            {
                _path.Insert(0, mapNodeVisual);
            }
        }

        public void EndDraw()
        {
            if (_state.Value == PlayerPathState.Drawing && IsActive.Value)
            {
                _state.Value = PlayerPathState.Finished;
            }
        }

        private bool AreNeighbourNodes(MapNodeVisual a, MapNodeVisual b)
        {
            var dx = Mathf.Abs(a.MapNode.Position.X - b.MapNode.Position.X);
            var dy = Mathf.Abs(a.MapNode.Position.Y - b.MapNode.Position.Y);
            return (dx == 0 && dy == 1) || (dx == 1 && dy == 0);
        }
    }
}
