// Stand-in for the Google Play Games plug-in: the local player signs in, and each leaderboard keeps its best score.
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; internal set; }
    }

    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static PlayGamesPlatform Instance { get; private set; }

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration Configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Empty here, whereas the plug-in's Activate makes Play Games the active Social platform.
        /// </summary>
        public static void Activate()
        {
        }

        /// <summary>
        /// Sign-in always succeeds here and the callback runs before this returns, unlike the
        /// plug-in, where sign-in can fail and answers later.
        /// </summary>
        public void Authenticate(System.Action<bool> Callback, bool Silent)
        {
            localUser.authenticated = true;
            Debug.Log("leaderboard: signed in");
            Callback(true);
        }

        public void ReportScore(long Score, string Board, System.Action<bool> Callback)
        {
            long Best;
            if (!Scores.TryGetValue(Board, out Best) || Score > Best)
            {
                Scores[Board] = Score;
            }
            Debug.Log("leaderboard: " + Board + " score " + Score + ", best " + Scores[Board]);
            Callback(true);
        }

        public void ShowLeaderboardUI()
        {
            List<string> Boards = new List<string>();
            foreach (KeyValuePair<string, long> Board in Scores)
            {
                Boards.Add(Board.Key + " best " + Board.Value);
            }
            Debug.Log("leaderboard: " + (Boards.Count == 0 ? "no scores" : string.Join(", ", Boards)));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
