namespace Pages.Minigames.IntelSort
{
    /// <summary>
    /// Why the score changed: a card sorted, a card sorted while a streak shows, a card sorted
    /// wrongly (no points), or a bomb that went off (a penalty).
    /// </summary>
    public enum ScoreChangeType
    {
        CardCollected,
        CardStreakCollected,
        CardWrongCollection,
        BombExplosion
    }
}
