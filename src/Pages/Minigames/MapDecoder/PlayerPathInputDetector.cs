/*
 * Turns the held left mouse button into calls on PlayerPath every frame. In CanBeginDraw, a held
 * button starts drawing. In Drawing, while the button is held and the minigame is Playing, it
 * draws to a hovered walkable cell within one step of the path's head. Drawing ends on reaching
 * the End cell, when the button is released, or when play stops.
 */
using System.Linq;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class PlayerPathInputDetector : MonoBehaviour
    {
        public PlayerPath PlayerPath;
        public MapVisual MapVisual;

        private void Awake()
        {
        }

        private void Update()
        {
            var mouseButtonDown = Input.GetMouseButton(0);
            switch (PlayerPath.State.Value)
            {
                case PlayerPathState.Drawing: {
                    if (mouseButtonDown && MapDecoderMinigame.CurrentMinigameState == MinigameState.Playing)
                    {
                        var nodeUnderlayingThePoint = MapVisual.MapNodeVisuals.FirstOrDefault(n => IsNodeInRange(n) && n.IsHovered.Value && n.MapNode.Type != MapNodeType.NonWalkable);
                        if (nodeUnderlayingThePoint != null)
                        {
                            PlayerPath.DrawTo(nodeUnderlayingThePoint);
                            if (nodeUnderlayingThePoint.Type.Value == MapNodeVisualType.End)
                            {
                                PlayerPath.EndDraw();
                            }
                        }
                    }
                    else
                    {
                        PlayerPath.EndDraw();
                    }
                    break;
                }
                case PlayerPathState.CanBeginDraw: {
                    if (mouseButtonDown)
                    {
                        PlayerPath.BeginDraw();
                    }
                    break;
                }
            }
        }

        private bool IsNodeInRange(MapNodeVisual n)
        {
            // Both offsets under 2 cover the head itself and its eight surrounding cells,
            // diagonals included; DrawTo bridges a diagonal step with path finding.
            return (Mathf.Abs(n.MapNode.Position.X - PlayerPath.Path[0].MapNode.Position.X) < 2 &&
                    Mathf.Abs(n.MapNode.Position.Y - PlayerPath.Path[0].MapNode.Position.Y) < 2);
        }
    }
}
