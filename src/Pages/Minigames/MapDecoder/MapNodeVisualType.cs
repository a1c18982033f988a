namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// How a tile is drawn. None comes first because it is the value a tile holds before
    /// MapNodeVisual.Start sets its type, and walls keep it.
    /// </summary>
    public enum MapNodeVisualType
    {
        None = 0,
        Regular,
        Start,
        End,
        Bomb
    }
}
