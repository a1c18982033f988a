namespace Pages.Minigames
{
    /// <summary>
    /// The difficulty a minigame is played at. Each step is unlocked by the minigame level (see
    /// MinigameDifficultyRequirements); Veteran is the top.
    /// </summary>
    public enum MinigameDifficulty
    {
        /// <summary>
        /// Declared first, so ToString() of 0 gives "Beginner" for labels and analytics.
        /// </summary>
        Beginner = 0,
        Intermediate = 1,
        Hard = 2,
        Veteran = 3,

        /// <summary>
        /// The lowest difficulty under its older name; the same value as Beginner.
        /// </summary>
        Training = Beginner
    }
}
