namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// Phase of a tile within its round, which the tile attachments follow to show bombs, the
    /// start and end markers and the path highlight.
    /// </summary>
    public enum MapNodeVisualState
    {
        PrepareMap,
        ShowingMap,
        Playing,
        /// <summary>
        /// While playing, the tile is on the path the player has drawn.
        /// </summary>
        PlayingAndOnPlayerPath,
        /// <summary>
        /// Short name of PlayingAndOnPlayerPath; both name the same state.
        /// </summary>
        Path = PlayingAndOnPlayerPath,
        BeforeShowPlayerPath,
        ShowPlayerPath
    }
}
