using System.Collections.Generic;
using System.Linq;
using Profile;
using Services;

/// <summary>
/// The game's analytics client: turns game events into named records and hands them to the
/// analytics service. Profile events carry the rank, the total experience and the three minigame
/// levels.
/// </summary>
public static class AnalyticsCommunication
{
    /// <summary>
    /// Sends an event whose values are named by position: "value1", "value2", ...
    /// </summary>
    public static void SendRecord(string eventName, params object[] values)
    {
        var parameters = new Dictionary<string, object>();
        for (int i = 0; i < values.Length; i++)
        {
            parameters.Add(string.Format("value{0}", i + 1), values[i]);
        }
        AnalyticsService.Send(eventName, parameters);
    }

    /// <summary>
    /// Sent after each minigame level-up reward.
    /// </summary>
    public static void LevelUp(ProfileLevel profile)
    {
        AnalyticsService.Send("Level up", GetProfileParameters(profile));
    }

    /// <summary>
    /// Sent when a reward code is earned; the code is the newest one stored in the reward data.
    /// </summary>
    public static void SendEarnedCode(ProfileLevel profile)
    {
        var parameters = GetProfileParameters(profile);
        parameters.Add("code", Rewards.RewardData.ReadFromPrefs().TokenCodes.LastOrDefault());
        AnalyticsService.Send("Code earned", parameters);
    }

    public static void SendChallangeRecord(string eventName, string challengeTitle, int completedChallenges)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("challenge", challengeTitle);
        parameters.Add("completed", completedChallenges);
        AnalyticsService.Send(eventName, parameters);
    }

    public static void SendCipherUnlocked(ProfileLevel profile)
    {
        AnalyticsService.Send("Cipher unlocked", GetProfileParameters(profile));
    }

    static Dictionary<string, object> GetProfileParameters(ProfileLevel profile)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("rank", profile.GetCurrentRank().displayName);
        parameters.Add("experience", profile.GetExperience());
        parameters.Add("intelSortLevel", profile.GetIntelSortLevel());
        parameters.Add("mapDecoderLevel", profile.GetMapDecoderLevel());
        parameters.Add("codebreakerLevel", profile.GetCodebreakerLevel());
        return parameters;
    }
}
