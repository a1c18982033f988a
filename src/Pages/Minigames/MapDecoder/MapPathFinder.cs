/*
 * Finds routes between two cells of a Map, moving only to the four side-by-side neighbours.
 * FindPath builds one PathNode per map node, each holding its straight-line distance to the
 * target. It then runs a recursive depth-first search that tries neighbours in order of cost so
 * far plus that distance, and stops at the first route that reaches the target; only NonWalkable
 * cells block it. FindShortestSafePath is a separate breadth-first search that enters only
 * Walkable cells. Both rebuild the route by following parent links back from the end and reversing
 * them, and both return an empty list when the end cannot be reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class MapPathFinder
    {
        /// <summary>
        /// The grid whose nodes, size and position indexer every search reads; the finder keeps no
        /// other state between calls, so one instance can run several searches.
        /// </summary>
        private readonly Map _map;

        public MapPathFinder(Map map)
        {
            _map = map;
        }

        /// <summary>
        /// Returns the route from start to end, both included, or an empty list when there is none.
        /// The route need not be the shortest one, because Search keeps the first branch that
        /// reaches the end.
        /// </summary>
        public IEnumerable<MapPosition> FindPath(MapPosition start, MapPosition end)
        {
            var startMapNode = _map[start];
            var endMapNode = _map[end];

            // Fresh search state for each call: one PathNode per map node, keyed by map node, each
            // Untested with G of 0 and H equal to the straight-line distance to the end. The
            // lookups below require start and end to be nodes of _map.
            var pathNodes = _map.Nodes.Select(n => new PathNode(n, endMapNode)).ToDictionary(p => p.MapNode);

            var startNode = pathNodes[startMapNode];
            var endNode = pathNodes[endMapNode];

            var path = new List<MapPosition>();
            // When start is end, the route is that one position.
            var success = startNode == endNode || Search(startNode, endNode, pathNodes);
            if (!success)
            {
                return path;
            }

            // Parent links run from the end back to the start. The start never gets a parent,
            // because it is Closed before any neighbour is opened, so the walk stops there;
            // reversing then gives start-first order.
            for (var pathNode = endNode; pathNode != null; pathNode = pathNode.ParentNode)
            {
                path.Add(pathNode.MapNode.Position);
            }
            path.Reverse();

            return path;
        }

        /// <summary>
        /// Returns a shortest route from start to end inclusive that steps only on Walkable cells
        /// (breadth-first), or an empty sequence when every route is blocked by walls or bombs.
        /// </summary>
        public IEnumerable<MapPosition> FindShortestSafePath(MapPosition start, MapPosition end)
        {
            var startMapNode = _map[start];
            var endMapNode = _map[end];

            // Maps each reached node to the node it was first reached from, with the start mapped
            // to null so the rebuild loop below stops there; a key being present also marks the
            // node as visited.
            var parents = new Dictionary<MapNode, MapNode> { { startMapNode, null } };
            var queue = new Queue<MapNode>();
            queue.Enqueue(startMapNode);

            // Stops as soon as the end has a parent, because in breadth-first order its first
            // discovery already lies on a shortest route. It also stops when the queue empties.
            // When start is end, the loop never runs and the route is that one cell.
            while (queue.Count > 0 && !parents.ContainsKey(endMapNode))
            {
                var current = queue.Dequeue();
                foreach (var next in GetAdjacentMapNodes(current))
                {
                    // Every type other than Walkable is skipped here, not just NonWalkable as in
                    // FindPath, and so are cells already reached. The start cell itself is never
                    // tested, so a start that is not Walkable is still accepted.
                    if (next.Type != MapNodeType.Walkable || parents.ContainsKey(next))
                    {
                        continue;
                    }

                    parents.Add(next, current);
                    queue.Enqueue(next);
                }
            }

            var path = new List<MapPosition>();
            if (!parents.ContainsKey(endMapNode))
            {
                return path;
            }

            for (var mapNode = endMapNode; mapNode != null; mapNode = parents[mapNode])
            {
                path.Add(mapNode.Position);
            }
            path.Reverse();

            return path;
        }

        /// <summary>
        /// Closes the current node, then recurses into its newly opened or cheaper neighbours in
        /// ascending F. It returns true at the first neighbour that is the end, whose ParentNode
        /// was just set to the current node. Recursion depth can grow to the length of the route
        /// explored.
        /// </summary>
        private bool Search(PathNode currentNode, PathNode endNode, IDictionary<MapNode, PathNode> nodes)
        {
            currentNode.State = NodeState.Closed;
            var adjacentWalkableNodes = GetAdjacentWalkableNodes(currentNode, nodes);
            foreach (var node in adjacentWalkableNodes.OrderBy(n => n.F))
            {
                if (node == endNode)
                {
                    // Found it !
                    return true;
                }

                if (Search(node, endNode, nodes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the neighbours worth visiting from fromNode and re-parents them onto it.
        /// Untested ones become Open under fromNode, Open ones are re-parented only when their cost
        /// would drop, and Closed and NonWalkable ones are left out. Setting ParentNode also
        /// recomputes G.
        /// </summary>
        private IEnumerable<PathNode> GetAdjacentWalkableNodes(PathNode fromNode, IDictionary<MapNode, PathNode> nodes)
        {
            var walkableNodes = new List<PathNode>();
            var adjacentMapNodes = GetAdjacentMapNodes(fromNode.MapNode);
            foreach (var otherMapNode in adjacentMapNodes)
            {
                var otherNode = nodes[otherMapNode];
                if (otherNode.MapNode.Type == MapNodeType.NonWalkable)
                {
                    continue;
                }

                switch (otherNode.State)
                {
                    case NodeState.Closed: {
                        break;
                    }
                    case NodeState.Open: {
                        var traversalCost = GetTraversalCost(otherNode.MapNode, otherNode.ParentNode.MapNode);
                        var gTemp = fromNode.G + traversalCost;
                        if (gTemp < otherNode.G)
                        {
                            otherNode.ParentNode = fromNode;
                            walkableNodes.Add(otherNode);
                        }
                        break;
                    }
                    case NodeState.Untested: {
                        otherNode.ParentNode = fromNode;
                        otherNode.State = NodeState.Open;
                        walkableNodes.Add(otherNode);
                        break;
                    }
                    default: {
                        throw new System.ArgumentOutOfRangeException();
                    }
                }
            }
            return walkableNodes;
        }
        
        /// <summary>
        /// Yields in-bounds neighbours in the order left, right, bottom, top, with no diagonals, so
        /// edge cells get fewer. Example: at (0,0) on a 3 by 3 map, only (1,0) and (0,1) are
        /// returned. OrderBy in Search is stable, so this order also breaks ties in F there.
        /// </summary>
        private IEnumerable<MapNode> GetAdjacentMapNodes(MapNode fromMapNode)
        {
            var fromMapPosition = fromMapNode.Position;

            var leftPos = new MapPosition(fromMapPosition.X - 1, fromMapPosition.Y);
            var rightPos = new MapPosition(fromMapPosition.X + 1, fromMapPosition.Y);
            var bottomPos = new MapPosition(fromMapPosition.X, fromMapPosition.Y - 1);
            var topPos = new MapPosition(fromMapPosition.X, fromMapPosition.Y + 1);

            if (ValidateAdjacentMapNodePosition(leftPos))
            {
                yield return GetMapNode(leftPos);
            }

            if (ValidateAdjacentMapNodePosition(rightPos))
            {
                yield return GetMapNode(rightPos);
            }

            if (ValidateAdjacentMapNodePosition(bottomPos))
            {
                yield return GetMapNode(bottomPos);
            }

            if (ValidateAdjacentMapNodePosition(topPos))
            {
                yield return GetMapNode(topPos);
            }
        }

        private MapNode GetMapNode(MapPosition p)
        {
            return _map[p];
        }

        /// <summary>
        /// Checks the position against the map's Width and Height before it is ever passed to the
        /// map indexer.
        /// </summary>
        private bool ValidateAdjacentMapNodePosition(MapPosition p)
        {
            return p.X >= 0 && p.Y >= 0 && p.X < _map.Width && p.Y < _map.Height;
        }

        public enum NodeState
        {
            Untested,
            Open,
            Closed
        }

        /// <summary>
        /// Euclidean distance between the two cells' positions. Between four-way neighbours it is
        /// 1; as a PathNode's H it is the straight-line distance to the end, for example 5 from
        /// (0,0) to (3,4).
        /// </summary>
        private static float GetTraversalCost(MapNode mapNode, MapNode otherMapNode)
        {
            float dx = otherMapNode.Position.X - mapNode.Position.X;
            float dy = otherMapNode.Position.Y - mapNode.Position.Y;
            return Mathf.Sqrt(dx*dx + dy*dy);
        }

        /// <summary>
        /// Search record for one map node: its State, its ParentNode link, G (cost summed from the
        /// start along parents) and a fixed H, with F = G + H used to order neighbours.
        /// </summary>
        private class PathNode
        {
            private PathNode _parentNode;
            private readonly float _h;

            public PathNode(MapNode mapNode, MapNode endMapNode)
            {
                MapNode = mapNode;
                State = NodeState.Untested;
                // H is fixed here, so F can change only through G.
                _h = GetTraversalCost(mapNode, endMapNode);
                G = 0;
            }

            public MapNode MapNode { get; private set; }
            public float G { get; private set; }
            public NodeState State { get; set; }
            public float F { get { return (G + _h); } }

            /// <summary>
            /// Setting a parent recomputes G as the parent's G plus one step, which keeps G in line
            /// with the parent chain. The value must not be null, because the setter reads its G.
            /// </summary>
            public PathNode ParentNode
            {
                get { return _parentNode; }
                set {
                    _parentNode = value;
                    G = _parentNode.G + GetTraversalCost(MapNode, _parentNode.MapNode);
                }
            }
        }
    }
}
