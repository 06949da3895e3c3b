// Stand-in for the sign-in service behind UnityEngine.Social (not rebuilt): it signs in a local player and keeps the
// scores and achievement progress that the game reports, so that a run can read them back.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string id { get { return authenticated ? "local-player" : "0"; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        public static UnityEngine.SocialPlatforms.LocalUser localUser { get; private set; } = new UnityEngine.SocialPlatforms.LocalUser();

        /// <summary>Best reported score per leaderboard, and progress (percent) per achievement, of the signed-in player.</summary>
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        /// <summary>The last service screen the game asked for ("Leaderboard" or "Achievements").</summary>
        public static string shownUI { get; private set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) scores[board] = Math.Max(score, scores.GetValueOrDefault(board, long.MinValue));
            callback?.Invoke(ok);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback?.Invoke(ok);
        }

        public static void ShowLeaderboardUI() { shownUI = "Leaderboard"; }

        public static void ShowAchievementsUI() { shownUI = "Achievements"; }

        internal static void Reset()
        {
            localUser = new UnityEngine.SocialPlatforms.LocalUser();
            scores.Clear();
            achievements.Clear();
            shownUI = null;
        }
    }
}
