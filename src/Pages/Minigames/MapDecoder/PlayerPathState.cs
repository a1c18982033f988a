namespace Pages.Minigames.MapDecoder
{
    /// <summary>
    /// Drawing state of the player's path. CanBeginDraw is the starting value; Finished is set
    /// when the player lets go and asks the round to judge the path.
    /// </summary>
    public enum PlayerPathState
    {
        CanBeginDraw = 0,
        Drawing,
        Finished
    }
}
