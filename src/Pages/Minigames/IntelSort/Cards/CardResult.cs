namespace Pages.Minigames.IntelSort.Cards
{
    /// <summary>
    /// Outcome of a card. None until the player acts on it; then Success (sorted to the right side,
    /// or a bomb defused) or Failure (sorted wrongly, or a bomb detonated).
    /// </summary>
    public enum CardResult
    {
        None = 0,
        Success,
        Failure
    }
}
