using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GameController : MonoBehaviour
{
    //Game Objects
    public GameObject Main,MainGameOver,MainGame;
    public GameObject player;
    public spawm spawnObj;

    //Texts
    public TextMeshProUGUI metros;
    public TextMeshProUGUI BestScoretxt, BestScoretxt2;
    public TextMeshProUGUI ScoreTxt;

    //Audios
    public AudioSource CarAudio;
    public AudioClip engineSound, NormalEngine;


    public int count;

    public Rigidbody2D CarRB;
    /// <summary>
    /// Static so Player, spawm and Swipe2 can read it without a reference; true only between Play
    /// and GameOver or Reset.
    /// </summary>
    public static bool isPlay;

    private int BestScore;

    /// <summary>
    /// Shared frame counter that spawm resets to 0 each time it raises gravity, so every 1000
    /// counted frames gives one speed step.
    /// </summary>
    public static int countneeded = 0;

    private void Awake()
    {
        //Get Best Score
        BestScore = PlayerPrefs.GetInt("bestscore1");
        //Refresh Texts
        BestScoretxt.text = BestScore.ToString() + "m";
        // Reposts the saved best at startup, so a score made while signed out reaches the
        // leaderboard once a later session is signed in.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(BestScore, "YOUR_LEADERBOARD_ID", (bool success) =>
            {
                Debug.Log("(Dorvodor)Leaderboard update success: " + success);
            });
        }
    }

    void Update()
    {
        //Get best score and refresh text scores
        BestScore = PlayerPrefs.GetInt("bestscore1");
        BestScoretxt2.text = BestScore.ToString() + "m";

        //Is player playing, and not in pause
        if (isPlay)
        {
            // Distance counts one per rendered frame, not per second, and stops while Swipe2 has
            // the game paused at timeScale 0.
            if (Time.timeScale > 0)
            {
                count++;
                countneeded++;
            }
            Debug.Log(BestScore);
            metros.text = count.ToString() + "m";
        }
    }

    //Play the game
    public void Play()
    {
        MainGame.SetActive(true);
        Main.SetActive(false);
        isPlay = true;
        spawnObj.StartCoroutine("Spawning");
        //Start game audios
        CarAudio.clip = engineSound;
        CarAudio.Play();
    }
    //Game over 
    public void GameOver()
    {
        //Enable the car's gravity
        CarRB.gravityScale = spawnObj.gravityscale;
        //Disable the game object
        MainGame.SetActive(false);
        MainGameOver.SetActive(true);
        //Refresh the score text
        ScoreTxt.text = count.ToString() + "m";
        //Save best score
        if (count > BestScore)
        {
            BestScore = count;
            PlayerPrefs.SetInt("bestscore1", BestScore);
            if (PlayGamesPlatform.Instance.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportScore(BestScore, "YOUR_LEADERBOARD_ID", (bool success) =>
                {
                    Debug.Log("(Dorvodor)Leaderboard update success: " + success);
                });
            }
        }
        // Cleared last; the Spawning loop checks this flag and ends after its current wait.
        isPlay = false;
    }

    //Rejugar
    public void Reset()
    {
        //Disable car's gravity
        CarRB.gravityScale = 0;
        CarRB.velocity = Vector3.zero;
        // Must match the starting value in spawm, or the next run begins faster than the first.
        spawnObj.gravityscale = 0.2f;
        countneeded = 0;
        //Reset texts
        BestScoretxt.text = BestScore.ToString() + "m";
        count = 0;
        //Reset the audios
        CarAudio.pitch = 1;
        CarAudio.loop = true;
        //Reset the car
        player.transform.position = new Vector3(0, -1.17f, 0);
        MainGameOver.SetActive(false);
        //Destroy all spawned game objects
        spawnObj.DeleteAll();
        //Show the main menu
        Main.SetActive(true);
        isPlay = false;
        // Stopped by name, which only works because Play started it by the same string.
        spawnObj.StopCoroutine("Spawning");
        CarAudio.clip = NormalEngine;
        CarAudio.Play();
    // Undoes a pause left on by Swipe2 if the game ended at timeScale 0.
    Time.timeScale = 1;
}

}
