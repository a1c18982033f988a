using System;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// Cell coordinates on a map: X grows to the right and Y grows upward, so (0,0) is the bottom
    /// left cell. Two positions with the same coordinates are equal.
    /// </summary>
    public struct MapPosition : IEquatable<MapPosition>
    {
        public readonly int X;
        public readonly int Y;

        public MapPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Straight-line distance between two cells, the same measure the path finder uses; from
        /// (0,0) to (3,4) it gives 5.
        /// </summary>
        public static float Distance(MapPosition a, MapPosition b)
        {
            float dx = b.X - a.X;
            float dy = b.Y - a.Y;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        public bool Equals(MapPosition other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is MapPosition && Equals((MapPosition)obj);
        }

        public override int GetHashCode()
        {
            return (X * 397) ^ Y;
        }
    }
}
