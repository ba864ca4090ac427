// Stand-in for Google Play Games, a sign-in service that is not rebuilt: signs in the machine's
// user, keeps each player's best per leaderboard for the run and prints the boards.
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
    using GooglePlayGames.BasicApi;

    // The platform is also its signed-in user.
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        // Board id, then player, then best score.
        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName { get; private set; }

        // A fresh, signed-out platform.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            userName = Environment.UserName;
            authenticated = true;
            callback(true);
        }

        // Taken when it beats the player's best on that board.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            bool taken = authenticated && (!scores.TryGetValue(userName, out long best) || score > best);
            if (taken) scores[userName] = score;
            callback(taken);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var board in boards)
                Console.WriteLine("leaderboard " + board.Key + ": " + string.Join(", ", board.Value.OrderByDescending(s => s.Value).Select(s => s.Key + " " + s.Value)));
        }
    }
}
