namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// Phases of a round in order: the map is prepared, shown with its bombs, played, the drawn
    /// path is replayed, and the round ends in Success or Failure.
    /// </summary>
    public enum RoundState
    {
        PrepareMap,
        ShowingMap,
        Playing,
        Finishing,
        Success,
        Failure
    }
}
