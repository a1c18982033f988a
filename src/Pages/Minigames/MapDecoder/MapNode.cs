/*
 * One map tile: a fixed position and owning map, plus a type that generation can change.
 */
namespace Pages.Minigames.MapDecoder
{
    public class MapNode
    {
        public readonly MapPosition Position;
        public readonly Map Map;

        public MapNodeType Type;

        public MapNode(MapPosition position, Map map)
        {
            Position = position;
            Map = map;
        }
    }
}
