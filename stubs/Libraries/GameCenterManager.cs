// Stand-in for GameCenterManager (the game's Game Center wrapper outside src/): a leaderboard challenge
// is recorded (and logged) instead of being sent to Game Center.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenterManager
{
    /// <summary>Stand-in-only: every challenge issued, as (leaderboard id, message).</summary>
    public static readonly List<KeyValuePair<string, string>> IssuedChallenges = new List<KeyValuePair<string, string>>();

    public static void IssueLeaderboardChallenge(string leaderboardID, string message)
    {
        lock (IssuedChallenges) IssuedChallenges.Add(new KeyValuePair<string, string>(leaderboardID, message));
        Debug.Log("Leaderboard challenge on " + leaderboardID + ": " + message);
    }
}
