/*
 * Builds a map for the decoder minigame in four fixed steps: copy the shape's walkable mask, pick
 * a start and end tile on opposite edges, route paths from start to end through random tiles, then
 * turn some remaining walkable tiles into deadly ones. The order matters: paths need both
 * endpoints, and deadly tiles are drawn only from walkable tiles that are not an endpoint and lie
 * on no generated path. GenerateWalkablePaths is a lazy iterator, so its path finding runs while
 * FillWithDeadlyNodes enumerates it. All randomness comes from UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pages.Minigames.MapDecoder
{
    public class MapGenerator
    {
        public Map Generate(MapGeneratorParameters parameters)
        {
            // Every node starts as Walkable or NonWalkable from the shape mask; Deadly is set only
            // later.
            var map = CreateMapFromShape(parameters.Shape);

            // Set Start and End Point
            SetStartAndEndPoint(map, parameters.MinStartEndAxisDistance);

            // Generate Walkable Paths
            var walkablePaths = GenerateWalkablePaths(map, parameters.WalkablePathsAmount);

            // Finally, Fill other Walkable tiles as Non Walkable Deadly Tiles
            FillWithDeadlyNodes(map, walkablePaths, parameters.DeadlyNodesAmount);

            return map;
        }

        private Map CreateMapFromShape(MapShape shape)
        {
            var map = new Map(shape.Width, shape.Height);

            for (var x = 0; x < map.Width; x++)
            {
                for (var y = 0; y < map.Height; y++)
                {
                    map[x, y].Type = shape[x, y] ? MapNodeType.Walkable : MapNodeType.NonWalkable;
                }
            }

            return map;
        }

        /// <summary>
        /// The start edge must have at least one walkable tile, and so must the opposite edge, or
        /// the indexing and First calls below throw.
        /// </summary>
        private void SetStartAndEndPoint(Map map, int minStartEndAxisDistance)
        {
            // Select possible start/end edge
            var startEdge = RandomizeMapEdge();
            // The end is always sought on the edge opposite the start, so the route crosses the
            // whole map.
            var endEdge = GetOppositeMapEdge(startEdge);

            // Get Only Walkable nodes on those edges
            var possibleStartNodes = GetEdgeNodes(map, startEdge).Where(n => n.Type == MapNodeType.Walkable).ToArray();
            var possibleEndNodes = GetEdgeNodes(map, endEdge).Where(n => n.Type == MapNodeType.Walkable).ToList();

            // Set Start Point
            map.StartPoint = possibleStartNodes[Random.Range(0, possibleStartNodes.Length)].Position;

            // Extract and Set End Point
            possibleEndNodes.RemoveAll(n =>
                Mathf.Abs(n.Position.X - map.StartPoint.X) < minStartEndAxisDistance ||
                Mathf.Abs(n.Position.Y - map.StartPoint.Y) < minStartEndAxisDistance);

            // If list is populated, just fine, select random end
            if (possibleEndNodes.Count > 0)
            {
                map.EndPoint = possibleEndNodes[Random.Range(0, possibleEndNodes.Count)].Position;
            }
            else
            {
                // Otherwise, fallback to select first possible end
                map.EndPoint = GetEdgeNodes(map, endEdge).First(n => n.Type == MapNodeType.Walkable).Position;
            }
        }

        /// <summary>
        /// Picks deadly tiles from walkable tiles that are not the start, end or on any generated
        /// path, biased toward tiles near the start or end.
        /// </summary>
        private void FillWithDeadlyNodes(Map map, IEnumerable<IEnumerable<MapPosition>> walkablePaths,
            int amount)
        {
            var possibleDeadlyNodes = map.Nodes.Where(node => node.Type == MapNodeType.Walkable).ToList();
            possibleDeadlyNodes.RemoveAll(n => map.StartPoint.Equals(n.Position) || map.EndPoint.Equals(n.Position));

            // Enumerating walkablePaths here is what runs the lazy path generation.
            foreach (var path in walkablePaths)
            {
                foreach (var pathPoint in path)
                {
                    possibleDeadlyNodes.RemoveAll(n => pathPoint.Equals(n.Position));
                }
            }

            // Clamp the amount
            amount = Mathf.Min(possibleDeadlyNodes.Count, amount);

            // Order Possible nodes by their distance to the Start/End Points
            possibleDeadlyNodes = possibleDeadlyNodes.OrderBy(n =>
                Mathf.Min(MapPosition.Distance(n.Position, map.StartPoint),
                    MapPosition.Distance(n.Position, map.EndPoint))).ToList();

            // Each pass removes its pick from the list, so no tile is chosen twice.
            for (var i = 0; i < amount; i++)
            {
                // Squaring twice gives t to the fourth power, which pushes picks toward the front
                // of the sorted list, near the start or end. With 21 candidates, t = 0.5 gives
                // 0.0625 × 20 = 1.25, index 1; t = 0.9 gives 0.6561 × 20 = 13.12, index 13.
                var t = Random.Range(0f, 1f);

                t *= t;
                t *= t;

                // Get Random Deadly Node
                var index = Mathf.RoundToInt(t * (possibleDeadlyNodes.Count - 1));
                var deadlyNode = possibleDeadlyNodes[index];
                deadlyNode.Type = MapNodeType.Deadly;

                // Remove it from the List
                possibleDeadlyNodes.Remove(deadlyNode);
            }
        }

        /// <summary>
        /// Yields up to amount paths, each from start through a random unused walkable tile to end;
        /// fewer are yielded if unused tiles run out.
        /// </summary>
        private IEnumerable<IEnumerable<MapPosition>> GenerateWalkablePaths(Map map, int amount)
        {
            var throughPoints = map.Nodes.Where(node => node.Type == MapNodeType.Walkable).ToList();
            throughPoints.RemoveAll(n => map.StartPoint.Equals(n.Position) || map.EndPoint.Equals(n.Position));

            var pathFinder = new MapPathFinder(map);

            for (var i = 0; i < amount; i++)
            {
                if (throughPoints.Count == 0)
                {
                    break;
                }

                var through = throughPoints[Random.Range(0, throughPoints.Count)];

                var firstPart = pathFinder.FindPath(map.StartPoint, through.Position).ToArray();
                var secondPart = pathFinder.FindPath(through.Position, map.EndPoint).ToList();
                // The first point of the second leg is dropped before the legs are joined.
                secondPart.RemoveAt(0);

                // Tiles already covered by either leg can no longer be chosen as through points,
                // so later paths aim for fresh tiles.
                throughPoints.RemoveAll(throughPoint => firstPart.Any(pathPoint => pathPoint.Equals(throughPoint.Position)));
                throughPoints.RemoveAll(throughPoint => secondPart.Any(pathPoint => pathPoint.Equals(throughPoint.Position)));

                yield return firstPart.Concat(secondPart);
            }
        }

        /// <summary>
        /// Returns nodes that touch none of the four map edges.
        /// </summary>
        private IEnumerable<MapNode> GetNoneEdgeNodes(Map map)
        {
            return map.Nodes.Where(node => !IsNodeOnEdge(node, MapEdge.Left, map) &&
                                           !IsNodeOnEdge(node, MapEdge.Right, map) &&
                                           !IsNodeOnEdge(node, MapEdge.Top, map) &&
                                           !IsNodeOnEdge(node, MapEdge.Bottom, map)
            );
        }

        private IEnumerable<MapNode> GetEdgeNodes(Map map, MapEdge edge)
        {
            return map.Nodes.Where(node => IsNodeOnEdge(node, edge, map));
        }

        private bool IsNodeOnEdge(MapNode node, MapEdge edge, Map map)
        {
            var position = node.Position;

            switch (edge)
            {
                case MapEdge.Left:
                    return position.X == 0;
                case MapEdge.Right:
                    return position.X == map.Width - 1;
                case MapEdge.Top:
                    // Top is the highest Y and Bottom is Y = 0, so Y grows upward.
                    return position.Y == map.Height - 1;
                case MapEdge.Bottom:
                    return position.Y == 0;
                default:
                    throw new ArgumentOutOfRangeException("edge", edge, null);
            }
        }

        private MapEdge GetOppositeMapEdge(MapEdge edge)
        {
            switch (edge)
            {
                case MapEdge.Left:
                    return MapEdge.Right;
                case MapEdge.Right:
                    return MapEdge.Left;
                case MapEdge.Top:
                    return MapEdge.Bottom;
                case MapEdge.Bottom:
                    return MapEdge.Top;
                default:
                    throw new ArgumentOutOfRangeException("edge", edge, null);
            }
        }

        private MapEdge RandomizeMapEdge()
        {
            // Unity's integer Random.Range excludes the maximum, giving 0 to 3, which map to the
            // enum members in declaration order; reordering MapEdge changes this mapping.
            return (MapEdge) Random.Range(0, 4);
        }

        private enum MapEdge
        {
            Left,
            Right,
            Top,
            Bottom
        }
    }
}
