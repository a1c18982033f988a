namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// Input of MapGenerator.Generate: the shape to build on, how far apart start and end must be
    /// on each axis, how many bomb-free paths to keep and how many deadly tiles to place.
    /// </summary>
    public class MapGeneratorParameters
    {
        public MapShape Shape;
        public int MinStartEndAxisDistance;
        public int WalkablePathsAmount;
        public int DeadlyNodesAmount;
    }
}
