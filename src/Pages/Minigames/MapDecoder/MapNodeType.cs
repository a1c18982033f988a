namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// What a map cell is: free to walk on, a wall, or a hidden bomb. Path finding walks through
    /// Deadly cells; only NonWalkable cells block it.
    /// </summary>
    public enum MapNodeType
    {
        Walkable,
        NonWalkable,
        Deadly
    }
}
