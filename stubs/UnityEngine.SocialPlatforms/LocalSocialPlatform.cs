// Stand-in for a social platform service (Google Play Games / Game Center behind UnityEngine.Social):
// a local platform. The local user signs in at once; reported scores are kept per leaderboard id in a
// JSON file under Application.persistentDataPath (in memory only when that path is unset); loads
// answer ranked scores for the requested range, user scope and time scope. Every callback is called,
// on the caller's thread (worker threads included). Members marked stand-in-only exist for the host
// and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class LocalSocialPlatform : ISocialPlatform
    {
        private const string FileName = "SocialPlatformScores.json";

        private static readonly object Gate = new object();
        private static readonly LocalUser TheLocalUser = new LocalUser("Player", "local-player");
        private static ScoreBook _book;
        private static string _bookPath;

        /// <summary>Stand-in-only: how many times a leaderboard UI was asked for.</summary>
        public static int LeaderboardUIRequests { get; private set; }

        /// <summary>Stand-in-only: records another player's score (the player's id is the name).</summary>
        public static void AddScore(string leaderboardId, string userName, long score, bool isFriend = false)
        {
            lock (Gate)
            {
                ScoreBook book = Book();
                UserRecord user = book.Users.FirstOrDefault(u => u.Id == userName);
                if (user == null) book.Users.Add(user = new UserRecord { Id = userName, Name = userName });
                user.IsFriend = isFriend;
                book.Scores.Add(new ScoreRecord { Board = leaderboardId, UserId = userName, Value = score, Date = DateTime.UtcNow });
                SaveBook();
            }
        }

        public ILocalUser localUser { get { return TheLocalUser; } }

        /// <summary>
        /// Every callback here runs before the call returns, where the real services answer later,
        /// once their server or sign-in flow has finished.
        /// </summary>
        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            var local = user as LocalUser;
            if (local != null && local == TheLocalUser) local.authenticated = true;
            Call(callback, local != null && local.authenticated);
        }

        /// <summary>Signs the local user out.</summary>
        public void SignOut()
        {
            TheLocalUser.authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!TheLocalUser.authenticated || string.IsNullOrEmpty(board))
            {
                Call(callback, false);
                return;
            }
            lock (Gate)
            {
                Book().Scores.Add(new ScoreRecord { Board = board, UserId = TheLocalUser.id, Value = score, Date = DateTime.UtcNow });
                SaveBook();
            }
            Call(callback, true);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            IScore[] result = new IScore[0];
            if (TheLocalUser.authenticated && !string.IsNullOrEmpty(leaderboardID))
            {
                lock (Gate) result = Ranked(leaderboardID, TimeScope.AllTime, false).ToArray<IScore>();
            }
            if (callback != null) callback(result);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        public void ShowLeaderboardUI()
        {
            // No UI opens: the request is only counted and logged, where the real services show
            // their own leaderboard screen.
            lock (Gate) LeaderboardUIRequests++;
            Debug.Log("Leaderboard UI requested");
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            var profiles = new List<IUserProfile>();
            if (TheLocalUser.authenticated && userIDs != null)
            {
                lock (Gate)
                {
                    ScoreBook book = Book();
                    foreach (string id in userIDs)
                    {
                        if (id == TheLocalUser.id)
                        {
                            profiles.Add(new UserProfile(TheLocalUser.userName, TheLocalUser.id, false));
                            continue;
                        }
                        UserRecord user = book.Users.FirstOrDefault(u => u.Id == id);
                        if (user != null) profiles.Add(new UserProfile(user.Name, user.Id, user.IsFriend));
                    }
                }
            }
            if (callback != null) callback(profiles.ToArray());
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            var leaderboard = board as Leaderboard;
            if (leaderboard == null || !TheLocalUser.authenticated || string.IsNullOrEmpty(leaderboard.id))
            {
                Call(callback, false);
                return;
            }
            bool success = false;
            try
            {
                lock (Gate)
                {
                    List<Score> ranked = Ranked(leaderboard.id, leaderboard.timeScope, leaderboard.userScope == UserScope.FriendsOnly);
                    int first = Math.Max(1, leaderboard.range.from);
                    int last = first + Math.Max(0, leaderboard.range.count) - 1;
                    leaderboard.scores = ranked.Where(s => s.rank >= first && s.rank <= last).ToArray<IScore>();
                    // A player with no score on the board gets an empty score (no user, rank 0), as
                    // Unity's own leaderboard object starts with.
                    leaderboard.localUserScore = ranked.FirstOrDefault(s => s.userID == TheLocalUser.id) ??
                        new Score(leaderboard.id, 0, string.Empty, 0);
                    leaderboard.maxRange = (uint)ranked.Count;
                    // The title is the board's id, where the real services answer with the display
                    // name set up for the board.
                    leaderboard.title = leaderboard.id;
                }
                success = true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            Call(callback, success);
        }

        private static void Call(Action<bool> callback, bool result)
        {
            if (callback != null) callback(result);
        }

        /// <summary>Each user's best score in the scope, best first; ties go to the earlier score. Ranks start at 1.</summary>
        private static List<Score> Ranked(string board, TimeScope timeScope, bool friendsOnly)
        {
            ScoreBook book = Book();
            DateTime now = DateTime.UtcNow;
            DateTime since = timeScope == TimeScope.Today ? now.AddDays(-1)
                : timeScope == TimeScope.Week ? now.AddDays(-7)
                : DateTime.MinValue;
            var friends = new HashSet<string>(book.Users.Where(u => u.IsFriend).Select(u => u.Id));
            var best = new Dictionary<string, ScoreRecord>();
            foreach (ScoreRecord record in book.Scores)
            {
                if (record.Board != board || record.Date < since) continue;
                if (friendsOnly && record.UserId != TheLocalUser.id && !friends.Contains(record.UserId)) continue;
                ScoreRecord current;
                if (!best.TryGetValue(record.UserId, out current) || record.Value > current.Value) best[record.UserId] = record;
            }
            var ordered = best.Values
                .OrderByDescending(r => r.Value)
                .ThenBy(r => r.Date)
                .ThenBy(r => r.UserId, StringComparer.Ordinal)
                .ToList();
            var ranked = new List<Score>(ordered.Count);
            for (int i = 0; i < ordered.Count; i++)
            {
                ranked.Add(new Score(board, ordered[i].Value, ordered[i].UserId, i + 1));
            }
            return ranked;
        }

        /// <summary>The score book for the current persistent data folder (read again when the folder changes). Call under Gate.</summary>
        private static ScoreBook Book()
        {
            string path = BookPath();
            if (_book != null && path == _bookPath) return _book;
            _bookPath = path;
            _book = null;
            if (path != null && File.Exists(path))
            {
                try
                {
                    _book = JsonConvert.DeserializeObject<ScoreBook>(File.ReadAllText(path));
                }
                catch (Exception e)
                {
                    Debug.LogError("Could not read " + path + ": " + e.Message);
                }
            }
            if (_book == null) _book = new ScoreBook();
            if (_book.Scores == null) _book.Scores = new List<ScoreRecord>();
            if (_book.Users == null) _book.Users = new List<UserRecord>();
            return _book;
        }

        private static void SaveBook()
        {
            string path = BookPath();
            if (path == null || _book == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(_book, Formatting.Indented));
            _bookPath = path;
        }

        private static string BookPath()
        {
            string folder = Application.persistentDataPath;
            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, FileName);
        }

        private sealed class ScoreBook
        {
            public List<ScoreRecord> Scores = new List<ScoreRecord>();
            public List<UserRecord> Users = new List<UserRecord>();
        }

        private sealed class ScoreRecord
        {
            public string Board;
            public string UserId;
            public long Value;
            public DateTime Date;
        }

        private sealed class UserRecord
        {
            public string Id;
            public string Name;
            public bool IsFriend;
        }
    }
}
