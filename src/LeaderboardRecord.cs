/*
 * Fills one leaderboard row from a platform user profile and score record, showing rank, name and
 * formatted score, marking the local player's own row and offering a challenge button. SetUp must
 * run before the row is shown, and the stored profile, score and leaderboard id belong to the most
 * recent call.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRecord : MonoBehaviour
{
    [SerializeField]
    private RawImage Avatar;
    [SerializeField]
    private Text LeaderboardRank;
    [SerializeField]
    private Image IsPlayerscoreMarker;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Score;

    [SerializeField]
    private Button Challange;

    private UnityEngine.SocialPlatforms.IUserProfile _profile;
    private UnityEngine.SocialPlatforms.IScore _score;
    private string _leaderboardID;

    public void SetUp(UnityEngine.SocialPlatforms.IUserProfile userProfile, UnityEngine.SocialPlatforms.IScore scoreRecord, long userScore, string leaderboardID, string minigameName)
    {
        _profile = userProfile;
        _score = scoreRecord;

        LeaderboardRank.text = scoreRecord.rank.ToString();
        Name.text = userProfile.userName;
        Score.text = scoreRecord.formattedValue;

        _leaderboardID = leaderboardID;

        // The marker compares profile ids, so it lights only on the row whose user is the
        // signed-in local user.
        IsPlayerscoreMarker.enabled = UnityEngine.Social.localUser.id == userProfile.id;

        // userScore is the local player's score, so the button appears only on iPhone for a friend
        // whose recorded value is below it, e.g. a friend at 900 against 1200.
        Challange.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer && userProfile.isFriend && scoreRecord.value < userScore);

        Challange.onClick.AddListener(() => {
            if(userProfile.isFriend)
            {
                // The leaderboard id is read from the field at click time, so a later SetUp
                // changes which board the challenge targets.
                GameCenterManager.IssueLeaderboardChallenge(_leaderboardID, "Beat me in " + minigameName);
            }
        });
    }
}
