// Stand-in for the Google Play Games plug-in (sign-in, achievements, leaderboards). The local user
// signs in unless a test turns SignInWorks off; reported achievements and scores are kept and
// answered with success; the screens asked for are written as lines.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public enum CommonStatusCodes { Success = 0, SignInRequired = 4, NetworkError = 7, InternalError = 8 }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames
{
    public interface TokenClient { }

    public class PlayGamesLocalUser : ILocalUser
    {
        public class PlayerStats { }

        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            authenticated = PlayGamesPlatform.SignInWorks;
            callback(authenticated);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        /// <summary>Whether the player's sign-in goes through; a test may turn it off.</summary>
        public static bool SignInWorks = true;
        /// <summary>Achievement ids and scores (board, score) reported while signed in.</summary>
        public static readonly List<string> Achievements = new List<string>();
        public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        public ILocalUser localUser { get { return user; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated && !Achievements.Contains(achievementID)) Achievements.Add(achievementID);
            callback(user.authenticated);
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) Scores.Add(new KeyValuePair<string, long>(board, score));
            callback(user.authenticated);
        }
        public void ShowAchievementsUI() { Debug.Log("Play Games: achievements screen"); }
        public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("Play Games: leaderboard " + leaderboardId); }

        /// <summary>Forgets the platform, its reports and the sign-in setting (for tests).</summary>
        public static void Reset()
        {
            instance = null;
            SignInWorks = true;
            Achievements.Clear();
            Scores.Clear();
        }
    }
}
