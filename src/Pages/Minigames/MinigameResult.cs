/*
 * Pairs whether a minigame ended in success with the score breakdown it produced.
 */
namespace Pages.Minigames
{
    public struct MinigameResult
    {
        public bool Success;
		public ScoreBreakdown ScoreBreakdown;

        public MinigameResult(bool success, ScoreBreakdown scoreBreakdown)
        {
            this.Success = success;
            this.ScoreBreakdown = scoreBreakdown;
        }
    }
}
