/*
 * Each test resets the saved prefs and the controller's static flags, loads a fresh scene and then
 * drives it with the same commands the console host accepts. Frames advance only through those
 * commands, one 60th of a second each, so counts of frames stand for game time. Output is captured
 * from standard output and standard error, where Debug.Log writes. The asserts then read fields of
 * the wired behaviours directly, next to the text the scene shows.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Each test loads the scene that the program runs and drives it through the host's commands.
public class GameTests
{
    /// <summary>
    /// PlayerPrefs and the two statics outlive a scene load, so they are cleared first. Load clears
    /// the engine's objects, coroutines, time and touches.
    /// </summary>
    static Scene Start(params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        GameController.isPlay = false;
        GameController.countneeded = 0;
        Scene s = Scene.Load();
        foreach (string c in commands) s.Run(c);
        return s;
    }

    /// <summary>
    /// The touch starts the countdown and the 60 frames run past it, so the run is under way with
    /// the finger still down.
    /// </summary>
    static Scene Playing() => Start("press play", "touch 500", "wait 60");

    // Standard output and the engine's log.
    static StringWriter Capture()
    {
        // The redirection stays in place for the rest of the process.
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        Console.SetError(w);
        return w;
    }

    [Fact]
    public void SignsInAndShowsAndPostsTheSavedBestAtStart()
    {
        // The first Start clears the prefs. The best is saved only after that, so that the second
        // load's Awake and Start find it while output is captured.
        Start();
        PlayerPrefs.SetInt("bestscore1", 42);
        StringWriter log = Capture();
        Scene s = Scene.Load();
        Assert.Equal("42m", s.game.BestScoretxt.text);
        Assert.Contains("Signed in!" + Environment.UserName, log.ToString());
        Assert.Contains("Leaderboard update success", log.ToString());
    }

    [Fact]
    public void PlayStartsTheRun()
    {
        Scene s = Start("press play");
        Assert.True(s.game.MainGame.activeSelf && !s.game.Main.activeSelf && GameController.isPlay && s.spawner.ObjectsList.Count == 1);
        Assert.True(s.game.CarAudio.clip == s.game.engineSound && s.game.CarAudio.isPlaying);
    }

    [Fact]
    public void DistanceCountsOnlyWhilePlayingAndNotPaused()
    {
        // Without play, frames add no distance.
        Assert.Equal(0, Start("wait 10").game.count);
        Scene s = Playing();
        int count = s.game.count;
        s.Run("wait 10");
        Assert.Equal(count + 10 + "m", s.game.metros.text);
        s.Run("lift");
        s.Run("wait 30");
        // The lift frame still counts one metre, 10 + 1. The 30 paused frames add none.
        Assert.Equal(count + 11, s.game.count);
    }

    [Fact]
    public void HoldDrivesLiftPausesTouchCountsDownAgainFrom3SlideSteers()
    {
        Scene s = Start("press play", "wait 1");
        // One frame after play, the pause panel and tutorial are open and time is stopped.
        Assert.True(s.swipe.Pause.activeSelf && s.swipe.tutorial.activeSelf && Time.timeScale == 0);
        s.Run("touch 500");
        Assert.True(s.swipe.CountTxt.text == "3" && !s.swipe.tutorial.activeSelf);
        // The countdown steps down once every 20 frames.
        s.Run("wait 20");
        Assert.Equal("2", s.swipe.CountTxt.text);
        s.Run("lift");
        // Lifting during the countdown clears it. The next touch starts again from 3.
        Assert.True(s.swipe.CountTxt.text == "" && s.swipe.tutorial.activeSelf);
        s.Run("touch 500");
        s.Run("wait 40");
        Assert.True(s.swipe.CountTxt.text == "1" && s.swipe.Pause.activeSelf);
        s.Run("wait 20");
        Assert.True(!s.swipe.Pause.activeSelf && Time.timeScale == 1);
        s.Run("drag 100");
        Assert.Equal(1f, s.player.transform.position.x, 3);
        Assert.True(s.game.CarAudio.pitch > 1);
    }

    [Fact]
    public void SpawnsACarEveryHalfSecondOfGameTime()
    {
        Scene s = Playing();
        int cars = s.spawner.ObjectsList.Count;
        // 30 frames at timeScale 1 make half a second, enough for one more car. After the lift, 60
        // paused frames add none, so the total is one above the count taken before.
        s.Run("wait 30");
        GameObject car = s.spawner.ObjectsList.Last();
        Assert.Contains(car.transform.GetChild(0).GetComponent<AudioSource>().clip, s.spawner.sounds);
        s.Run("lift");
        s.Run("wait 60");
        Assert.Equal(cars + 1, s.spawner.ObjectsList.Count);
    }

    [Fact]
    public void LargeCarsWaitFor1000And3000Metres()
    {
        Scene s = Start("press play");
        foreach (int metres in new[] { 0, 1000, 3000 })
        {
            s.game.count = metres;
            s.spawner.ObjectsList.Clear();
            // Each StartCoroutine call runs the coroutine's first step at once. 300 calls give the
            // random choice room to reach every car kind allowed at the distance set.
            for (int i = 0; i < 300; i++) s.spawner.StartCoroutine("Spawning");
            var names = s.spawner.ObjectsList.Select(o => o.name).ToList();
            Assert.Equal(metres >= 1000, names.Contains("car3(Clone)"));
            Assert.Equal(metres >= 3000, names.Contains("car4(Clone)"));
            Assert.All(s.spawner.ObjectsList, o => Assert.InRange(o.transform.position.x, -2.2f, 2.2f));
        }
    }

    [Fact]
    public void GravityStepsEvery1000CountedFramesUpTo06()
    {
        Scene s = Playing();
        // The counter is cleared after Playing so the steps are counted from here. At 999 frames
        // there is no step yet, at 1999 there is one (0.3), and at 5999 there would be five (0.7),
        // but the scale stops at 0.6.
        GameController.countneeded = 0;
        s.Run("wait 999");
        Assert.Equal(0.2f, s.spawner.gravityscale);
        s.Run("wait 1000");
        Assert.Equal(0.3f, s.spawner.gravityscale, 3);
        Assert.All(s.spawner.ObjectsList, o => Assert.Equal(0.3f, o.GetComponent<Rigidbody2D>().gravityScale, 3));
        s.Run("wait 4000");
        Assert.Equal(0.6f, s.spawner.gravityscale, 3);
    }

    [Theory]
    [InlineData(350)]
    [InlineData(-300)]
    public void LeavingTheRoadEndsTheRun(int slide)
    {
        Scene s = Playing();
        s.Run("drag " + slide);
        Assert.True(s.game.MainGameOver.activeSelf && !GameController.isPlay);
        Assert.Equal(s.game.count + "m", s.game.ScoreTxt.text);
        Assert.Equal(s.game.count, PlayerPrefs.GetInt("bestscore1"));
        Assert.True(s.game.CarAudio.clip == s.player.dead && s.game.CarAudio.isPlaying && !s.game.CarAudio.loop);
    }

    [Fact]
    public void HitByACarEndsTheRunAndPostsTheBest()
    {
        Scene s = Playing();
        // The velocity is set before the hit so the test can check that the car's body takes it
        // over one frame later.
        s.spawner.ObjectsList.Last().GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
        StringWriter log = Capture();
        s.Run("hit enemy");
        s.Run("wait 1");
        Assert.True(s.game.MainGameOver.activeSelf && s.game.CarRB.velocity.y == -5);
        Assert.Equal(s.spawner.gravityscale, s.game.CarRB.gravityScale);
        Assert.Equal(s.game.count + "m", s.game.BestScoretxt2.text);
        Assert.Contains("Leaderboard update success", log.ToString());
    }

    [Fact]
    public void EnemyWithoutRigidbodyEndsTheRunAndALowerScoreKeepsTheBest()
    {
        Scene s = Playing();
        // The saved best, 5000, is above this run's distance, so it must survive the crash.
        PlayerPrefs.SetInt("bestscore1", 5000);
        s.Run("wait 1");
        // This collider has no Rigidbody2D, so no velocity is passed on and the car's stays at 0.
        s.player.OnTriggerEnter2D(new GameObject("wall") { tag = "enemy" }.AddComponent<Collider2D>());
        s.Run("wait 1");
        Assert.True(s.game.MainGameOver.activeSelf && s.game.CarRB.velocity.y == 0);
        Assert.Equal("5000m", s.game.BestScoretxt2.text);
    }

    [Fact]
    public void NearMissPlaysBothSoundsAndTheRunGoesOn()
    {
        Scene s = Playing();
        s.Run("hit cerca");
        Assert.True(s.player.Cerca.isPlaying && GameController.isPlay);
        Assert.True(s.spawner.ObjectsList.Last().transform.GetChild(0).GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void RetryResetsAllAndClearsTheSpeedSteps()
    {
        Scene s = Playing();
        GameObject car = s.spawner.ObjectsList[0];
        s.spawner.gravityscale = 0.6f;
        // Gravity and the frame counter are pushed up so that retry has to clear them. After retry
        // the touch frame plus 998 frames make 999 with no step, and one more frame makes the
        // step.
        GameController.countneeded = 1500;
        s.Run("drag 100");
        s.Run("lift");
        s.Run("hit enemy");
        s.Run("press retry");
        s.Run("wait 1");
        Assert.True(s.game.Main.activeSelf && !s.game.MainGameOver.activeSelf && s.game.count == 0 && Time.timeScale == 1);
        Assert.True(s.spawner.ObjectsList.Count == 0 && !Engine.objects.Contains(car));
        Assert.Equal(new Vector3(0, -1.17f), s.player.transform.position);
        Assert.True(s.game.CarAudio.clip == s.game.NormalEngine && s.game.CarAudio.loop && s.game.CarRB.gravityScale == 0);
        s.Run("press play");
        s.Run("touch 500");
        s.Run("wait 998");
        Assert.Equal(0.2f, s.spawner.gravityscale);
        s.Run("wait 1");
        Assert.Equal(0.3f, s.spawner.gravityscale, 3);
    }

    [Fact]
    public void BackgroundScrollsDownAndLoops()
    {
        // Before play the background already scrolls: the first child falls from 0 to -3 in 60
        // frames. 200 frames later it would be near -13, and 7 is that plus 20, the distance from
        // Limit to Origin.
        Scene s = Start("wait 60");
        Transform first = s.parallax.ParallaxItems[0].transform.GetChild(0);
        Assert.Equal(-3f, first.position.y, 2);
        s.Run("wait 200");
        Assert.InRange(first.position.y, 6.9f, 7.1f);
    }

    [Fact]
    public void LeaderboardShowsTheBoardWhenSignedInElseLogsAndAlwaysSendsTheEvent()
    {
        Scene s = Start();
        StringWriter log = Capture();
        s.Run("press leaderboard");
        // This swaps in a signed-out platform, so the second press logs instead of showing the
        // board. lines[1] lies between the two presses' board and log lines.
        PlayGamesPlatform.InitializeInstance(null);
        s.Run("press leaderboard");
        string[] lines = log.ToString().Split('\n');
        Assert.StartsWith("leaderboard YOUR_LEADERBOARD_ID: " + Environment.UserName, lines[0]);
        Assert.Equal("Cannot show leaderboard not authenticated", lines[2].Trim());
        // The analytics event is sent on both presses, signed in or not.
        Assert.Equal(2, lines.Count(l => l.Contains("analytics: View Leaderboards")));
    }

    [Fact]
    public void LinkOpensItsUrl()
    {
        Scene s = Start();
        StringWriter log = Capture();
        s.Run("press link");
        Assert.Contains("open " + s.link.URL, log.ToString());
    }
}
