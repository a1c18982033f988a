// Stand-in for UnityEngine.SocialPlatforms.Impl (Unity engine): plain UserProfile, LocalUser, Score and
// Leaderboard objects; LocalUser.Authenticate and Leaderboard.LoadScores go to Social.Active.
using System;
using System.Globalization;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile(string name, string id, bool friend)
        {
            userName = name;
            this.id = id;
            isFriend = friend;
        }

        public string userName { get; internal set; }
        public string id { get; internal set; }
        public bool isFriend { get; internal set; }

        public override string ToString()
        {
            return id + " - " + userName + " - " + isFriend;
        }
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        private volatile bool _authenticated;

        public LocalUser(string name, string id) : base(name, id, false)
        {
        }

        public bool authenticated
        {
            get { return _authenticated; }
            internal set { _authenticated = value; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Social.Active.Authenticate(this, callback);
        }
    }

    public class Score : IScore
    {
        public Score(string leaderboardID, long value, string userID, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            this.userID = userID;
            this.rank = rank;
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        /// <summary>
        /// Always the value in invariant digits; Unity's Score keeps whatever formatted text it was
        /// built with.
        /// </summary>
        public string formattedValue { get { return value.ToString(CultureInfo.InvariantCulture); } }
        public string userID { get; private set; }
        public int rank { get; private set; }

        public override string ToString()
        {
            return "Rank: '" + rank + "' Value: '" + value + "' Category: '" + leaderboardID + "' User: '" + userID + "'";
        }
    }

    public class Leaderboard : ILeaderboard
    {
        public Leaderboard()
        {
            // Unity starts id and title as "Invalid" and localUserScore as a zero score; this stub
            // leaves that score null until a load.
            id = string.Empty;
            userScope = UserScope.Global;
            timeScope = TimeScope.AllTime;
            range = new Range(1, 10);
            scores = new IScore[0];
            title = string.Empty;
        }

        public string id { get; set; }
        public UserScope userScope { get; set; }
        public Range range { get; set; }
        public TimeScope timeScope { get; set; }

        /// <summary>The local user's entry after a load; null when the user has no score in view.</summary>
        public IScore localUserScore { get; internal set; }

        /// <summary>How many entries the board has for this scope, after a load.</summary>
        public uint maxRange { get; internal set; }

        public IScore[] scores { get; internal set; }

        /// <summary>Empty until a load succeeds.</summary>
        public string title { get; internal set; }

        public void LoadScores(Action<bool> callback)
        {
            Social.Active.LoadScores(this, callback);
        }
    }
}
