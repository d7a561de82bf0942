// Stand-in for the Google Play Games plugin: scores and achievements reported by a signed-in user
// are recorded in GooglePlayGames.BasicApi.PlayGamesRecord (best score per board, progress per
// achievement) and answered true; without sign-in a report is answered false. Cleared on Engine.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform _instance;

        public static PlayGamesPlatform Instance => _instance ??= new PlayGamesPlatform();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            StandIn.Log("GooglePlayGames", "ReportScore " + board + " " + score + (ok ? "" : " (not signed in)"));
            if (ok && (!BasicApi.PlayGamesRecord.Scores.TryGetValue(board, out long best) || score > best))
                BasicApi.PlayGamesRecord.Scores[board] = score;
            callback?.Invoke(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            StandIn.Log("GooglePlayGames", "ReportProgress " + achievementID + " " + progress + (ok ? "" : " (not signed in)"));
            if (ok && (!BasicApi.PlayGamesRecord.Achievements.TryGetValue(achievementID, out double had) || progress > had))
                BasicApi.PlayGamesRecord.Achievements[achievementID] = progress;
            callback?.Invoke(ok);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>What the stand-in has recorded: best score per leaderboard, progress per achievement.</summary>
    public static class PlayGamesRecord
    {
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        static PlayGamesRecord() { Engine.OnReset += () => { Scores.Clear(); Achievements.Clear(); }; }
    }
}
