/*
 * A fixed grid of MapNodes kept in one flat row-major array. The start and end nodes are looked up
 * from StartPoint and EndPoint on each access.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
	public class Map
	{
		private readonly MapNode[] _nodes;

		public readonly int Width;
		public readonly int Height;

		public IEnumerable<MapNode> Nodes
		{
			get
			{
				return _nodes;
			}
		}

		public MapPosition StartPoint;
		public MapPosition EndPoint;

		public MapNode StartNode
		{
			get
			{
				return this[StartPoint];
			}
		}

		public MapNode EndNode
		{
			get
			{
				return this[EndPoint];
			}
		}

		public MapNode this[int x, int y]
		{
			get
			{
				// The index is y × Width + x, so with Width 5, cell (2, 3) is slot 17. x must stay
				// below Width, because the array only checks the combined index.
				return _nodes[y * Width + x];
			}
			private set
			{
				_nodes[y * Width + x] = value;
			}
		}

		public MapNode this[MapPosition position]
		{
			get
			{
				return this[position.X, position.Y];
			}
			private set
			{
				this[position.X, position.Y] = value;
			}
		}

		public Map(int width, int height)
		{
			Width = width;
			Height = height;

			_nodes = new MapNode[width * height];
			for (int x = 0; x < width; ++x)
			{
				for (int y = 0; y < height; ++y)
				{
					MapPosition position = new MapPosition(x, y);
					// Each cell gets a node holding its position and this map, and the private
					// setters keep the grid fixed afterwards.
					this[position] = new MapNode(position, this);
				}
			}
		}
	}
}
