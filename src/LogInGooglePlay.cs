/*
 * Sets up the Play Games platform on Awake and then starts sign-in, and SignInCallback only logs
 * whether sign-in succeeded.
 */
using UnityEngine.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class LogInGooglePlay : MonoBehaviour
{
    public static LogInGooglePlay LogInScript;
    void Awake() {
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        
        // The instance is initialized with this config before Activate and before Authenticate,
        // which both act on that same instance.
        PlayGamesPlatform.InitializeInstance(config);
             
        PlayGamesPlatform.Activate();

        PlayGamesPlatform.Instance.Authenticate(SignInCallback,false);
    }

    public void SignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log("(Switch Ball) Signed in!" + Social.localUser.userName);
        }
        else
        {
            Debug.Log("(Switch Ball) Sign-in failed...");
        }
    }

}
