namespace Pages.Minigames.IntelSort
{
    /// <summary>
    /// One change published by ScoreManager: its reason and the points added (negative for a bomb
    /// penalty).
    /// </summary>
    public class ScoreChange
    {
        public ScoreChangeType Type;
        public int Value;
    }
}
