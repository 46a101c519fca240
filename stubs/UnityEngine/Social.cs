// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local sign-in
// as Engine.PlayerName (refused when none is set) and a local leaderboard and achievement record, kept in memory
// and in Social.txt beside the PlayerPrefs file so that players of this machine see each other's scores.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class User : IUserProfile
        {
            public string userName { get; set; }
            public string id { get; set; }
        }

        class LocalUser : User, ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = !string.IsNullOrEmpty(Engine.PlayerName);
                userName = id = authenticated ? Engine.PlayerName : null;
                callback?.Invoke(authenticated);
            }
        }

        class Score : IScore
        {
            public string leaderboardID { get; set; }
            public string userID { get; set; }
            public long value { get; set; }
        }

        static LocalUser user = new LocalUser();
        static List<Score> scores;
        static Dictionary<(string user, string id), double> achievements;

        public static ILocalUser localUser { get { return user; } }

        static string FilePath { get { return Path.Combine(Engine.PrefsFolder ?? "", "Social.txt"); } }

        static void Load()
        {
            if (scores != null) return;
            scores = new List<Score>();
            achievements = new Dictionary<(string, string), double>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 4) continue;
                if (p[0] == "score") scores.Add(new Score { leaderboardID = p[1], userID = p[2], value = long.Parse(p[3], CultureInfo.InvariantCulture) });
                else if (p[0] == "achievement") achievements[(p[1], p[2])] = double.Parse(p[3], CultureInfo.InvariantCulture);
            }
        }

        static void Save()
        {
            var sb = new StringBuilder();
            foreach (Score s in scores) sb.Append("score\t").Append(s.leaderboardID).Append('\t').Append(s.userID).Append('\t').Append(s.value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            foreach (var a in achievements) sb.Append("achievement\t").Append(a.Key.user).Append('\t').Append(a.Key.id).Append('\t').Append(a.Value.ToString("R", CultureInfo.InvariantCulture)).Append('\n');
            if (Engine.PrefsFolder != null) Directory.CreateDirectory(Engine.PrefsFolder);
            File.WriteAllText(FilePath, sb.ToString());
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            Load();
            Score s = scores.Find(x => x.leaderboardID == board && x.userID == user.id);
            if (s == null) scores.Add(new Score { leaderboardID = board, userID = user.id, value = score });
            else if (score > s.value) s.value = score;
            Save();
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            Load();
            achievements.TryGetValue((user.id, achievementID), out double old);
            achievements[(user.id, achievementID)] = Math.Max(old, progress);
            Save();
            Engine.Out.WriteLine("[achievement] " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            callback?.Invoke(true);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            Load();
            callback?.Invoke(scores.Where(s => s.leaderboardID == board).OrderByDescending(s => s.value).ToArray<IScore>());
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback?.Invoke(userIDs.Select(id => new User { id = id, userName = id }).ToArray<IUserProfile>());
        }

        public static void ShowLeaderboardUI()
        {
            Load();
            foreach (var board in scores.GroupBy(s => s.leaderboardID))
            {
                Engine.Out.WriteLine("[leaderboard] " + board.Key);
                int rank = 0;
                foreach (Score s in board.OrderByDescending(s => s.value)) Engine.Out.WriteLine("  " + ++rank + ". " + s.userID + " " + s.value);
            }
            if (scores.Count == 0) Engine.Out.WriteLine("[leaderboard] no scores");
        }

        internal static void Reset() { user = new LocalUser(); scores = null; achievements = null; }
    }
}
