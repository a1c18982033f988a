namespace Pages.Minigames
{
    /// <summary>
    /// The state of the minigame
    /// </summary>
    public enum MinigameState
    {
        /// <summary>
        /// The minigame the is preparing to start, player cannot interact with it.
        /// </summary>
        ShowingTutorial,
        /// <summary>
        /// the minigame started.
        /// </summary>
        Playing,

        /// <summary>
        /// The minigame is paused.
        /// </summary>
        Paused,

        /// <summary>
        /// The minigame has been ended and the user achived success.
        /// </summary>
        Finished,

        /// <summary>
        /// The minigame has been ended and the user lost/did not achive success.
        /// </summary>
        Failure,

        /// <summary>
        /// The minigame has been stopped and the UI is animating out before reseting.
        /// </summary>
        Stopped
    }
}
