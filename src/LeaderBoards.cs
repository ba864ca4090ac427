/*
 * Opens the Play Games leaderboard screen if the local user is signed in and otherwise only logs a
 * message, while Notification separately records an analytics event.
 */
using UnityEngine.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class LeaderBoards : MonoBehaviour
{
    public void ShowLeaderboards(){
        if (PlayGamesPlatform.Instance.localUser.authenticated) {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else {
            Debug.Log("Cannot show leaderboard not authenticated");
        }
    }

    public void Notification(){
        Analytics.CustomEvent("View Leaderboards");
    }
}
