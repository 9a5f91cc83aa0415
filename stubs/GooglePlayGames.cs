// Stand-in for the Google Play Games plug-in (GooglePlayGames): once activated it is Social's
// platform; it signs the local player in, keeps the best score per leaderboard id and prints
// the board when asked to show it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        bool signedIn;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            instance ??= new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Google Play Games: local player signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn && (!best.TryGetValue(board, out long b) || score > b)) best[board] = score;
            callback(signedIn);
        }

        public void ShowLeaderboardUI() =>
            Debug.Log("leaderboard: " + (best.Count == 0 ? "no scores yet" : string.Join(", ", best.Select(s => s.Key + " best " + s.Value))));
    }
}
