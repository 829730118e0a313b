// Stand-in for the Google Play Games plugin: a local player, with scores and achievements kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get { return authenticated ? "Local Player" : ""; } }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        private static PlayGamesPlatform instance;

        public Dictionary<string, long> scores = new Dictionary<string, long>();
        public Dictionary<string, double> achievements = new Dictionary<string, double>();
        private readonly PlayGamesLocalUser local_user = new PlayGamesLocalUser();

        static PlayGamesPlatform() { Host.Resetting += () => { instance = null; Social.Active = null; }; }

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public ILocalUser localUser { get { return local_user; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            local_user.authenticated = true;
            callback(true);
        }

        public void SignOut() { local_user.authenticated = false; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = local_user.authenticated && !string.IsNullOrEmpty(board);
            if (ok) scores[board] = score;
            callback(ok);
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            bool ok = local_user.authenticated && !string.IsNullOrEmpty(id);
            if (ok) achievements[id] = progress;
            callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var s in scores) Debug.Log("Leaderboard " + s.Key + ": " + s.Value);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
