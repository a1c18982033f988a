namespace Pages.Minigames
{
    public struct MinigameResult
    {
        public bool Success;
		public ScoreBreakdown ScoreBreakdown;

        public MinigameResult(bool success, ScoreBreakdown intelScore)
        {
            this.Success = success;
            this.ScoreBreakdown = intelScore;
        }
    }
}
