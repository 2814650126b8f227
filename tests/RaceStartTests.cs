/*
 * Checks how a single-player race opens and ends: which runners the setup turns on, how the
 * countdown hands control to them, how keys and swipes move the player between lanes, and how the
 * finish line ranks and pays the player. Each test sets PlayerPrefs before RaceScene.Build, so the
 * built scene sees those values, and then steps the engine forward. StartRace gets past the
 * countdown, and Cross puts a runner on the finish line. Engine.Reset in the middle of a test
 * gives a fresh scene for a second build, while PlayerPrefs carry over, as the mission test's
 * counts show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceStartTests : TestBase
{
    /// <summary>Builds the race scene and runs it past "Go", when the chosen runner starts.</summary>
    static RaceScene StartRace()
    {
        var scene = RaceScene.Build();
        // Four and a half seconds covers the five one-second countdown texts that J2 records ("3"
        // to "Go") and leaves half a second of running after Go.
        Run(4.5f);
        return scene;
    }

    /// <summary>
    /// Puts the runner at the finish line's position, raised by y, and takes one 0.02 s step so the
    /// finish line can register the crossing. J10 uses y to cross the player in the air at its
    /// double-jump height.
    /// </summary>
    static void Cross(GameObject runner, RaceScene scene, float y = 0)
    {
        runner.transform.position = scene.FinishLine.transform.position + new Vector3(0, y, 0);
        Engine.Step(0.02f);
    }

    [Fact]
    public void J1_RaceSetUp_EnablesTheChosenCharacterFourRivalsAndTheStockedButtons()
    {
        // Two boosters and no shields in stock decide which power-up buttons show. With ismusicon
        // set to 1, the test still expects a music volume of 0 below.
        PlayerPrefs.SetString("SelectedCharacter", "Cowboy");
        PlayerPrefs.SetInt("TotalBoosters", 2);
        PlayerPrefs.SetInt("TotalShields", 0);
        PlayerPrefs.SetInt("ismusicon", 1);
        var scene = RaceScene.Build();
        // The network manager is switched off and the game controller on by hand, as J2 finds them
        // after Go, so a single frame runs the setup.
        scene.NetworkManager.gameObject.SetActive(false);
        scene.GameController.gameObject.SetActive(true);
        Engine.Step(1f / 60f);

        Assert.Equal(new[] { "Player_Cowboy" }, scene.Characters.Where(c => c.activeSelf).Select(c => c.name));
        // Rivals are sorted by x and compared as (x, z) pairs. The four stand in lanes -30, -15,
        // 15 and 30, which leaves x = 0 to the player: two are 40 ahead, one 20 ahead and one 20
        // behind.
        var rivals = scene.Rivals.Where(r => r.activeSelf).Select(r => (r.transform.position.x, r.transform.position.z)).OrderBy(p => p.x);
        Assert.Equal(new[] { (-30f, 40f), (-15f, 20f), (15f, -20f), (30f, 40f) }, rivals);
        Assert.True(scene.SpeedBoosterButton.activeSelf);
        Assert.Equal("2", scene.GameController.SpeedBoosterAmount.text);
        Assert.False(scene.ShieldButton.activeSelf);
        Assert.Equal(0f, scene.BackgroundMusic.volume);
        Assert.Empty(Engine.errors);

        Engine.Reset();
        // An unknown character name leaves every character inactive.
        PlayerPrefs.SetString("SelectedCharacter", "Nobody");
        scene = RaceScene.Build();
        scene.GameController.gameObject.SetActive(true);
        Engine.Step(1f / 60f);
        Assert.DoesNotContain(scene.Characters, c => c.activeSelf);
    }

    [Fact]
    public void J2_Countdown_StartsTheRunnersAfterGo()
    {
        var scene = RaceScene.Build();
        var shown = new List<(float time, string text)>();
        // Runs 300 steps of 1/60 s, five seconds in all, and records the time of each change in
        // the RaceTime text.
        for (int i = 0; i < 5 * 60; i++)
        {
            Engine.Step(1f / 60f);
            if (shown.Count == 0 || shown.Last().text != scene.NetworkManager.RaceTime.text)
                shown.Add((Time.time, scene.NetworkManager.RaceTime.text));
        }

        Assert.Equal(new[] { "3", "2", "1", "0", "Go" }, shown.Select(s => s.text));
        // Each text lasts about one second; the 0.02 s tolerance allows for the 1/60 s step grid.
        for (int i = 1; i < shown.Count; i++) Assert.InRange(shown[i].time - shown[i - 1].time, 0.98f, 1.02f);
        Assert.False(scene.NetworkManager.RaceTimerPanel.activeSelf);
        Assert.True(scene.GameController.gameObject.activeSelf);
        Assert.True(NetworkManager.startRunning);
        Assert.All(scene.Characters.Where(c => c.activeInHierarchy), c => Assert.True(c.GetComponent<PlayerController>().enabled));
        Assert.Equal(4, scene.Rivals.Count(r => r.activeInHierarchy && r.GetComponent<EnemyAI>().enabled));

        // Together with the five-second loop, destroyWorldsFlag turns on between 16 and 16.5 s
        // after the build.
        Run(11);
        Assert.False(NetworkManager.destroyWorldsFlag);
        Run(0.5f);
        Assert.True(NetworkManager.destroyWorldsFlag);
    }

    [Fact]
    public void J3_RunningAndLanes_FollowKeysAndSwipes()
    {
        var scene = RaceScene.Build();
        // With no generated obstacles, nothing on the track slows the player during the distance
        // checks.
        scene.ObstacleGenerator.gameObject.SetActive(false);
        Run(4.5f);
        scene.AIBots.SetActive(false);
        var runner = scene.Characters[0];
        var player = runner.GetComponent<PlayerController>();

        float z = runner.transform.position.z;
        Run(1);
        // One second of running covers 49 to 51 along z.
        Assert.InRange(runner.transform.position.z - z, 49, 51);

        // Lanes are 15 apart with lane 3 at x = 0, so x = 15 * (lane - 3). Two D presses reach
        // lane 4 (x 15) and then lane 5 (x 30), and a third press stays in lane 5.
        foreach (var expected in new[] { 4, 5, 5 })
        {
            Engine.Press(KeyCode.D);
            Run(0.5f);
            Assert.Equal(expected, player.CurrentLane);
            Assert.Equal(15 * (expected - 3), runner.transform.position.x);
        }
        // From lane 5, five A presses give lanes 4, 3, 2, 1 and 1, so the lane never drops below 1
        // (x = -30).
        for (int i = 0; i < 5; i++) { Engine.Press(KeyCode.A); Run(0.5f); }
        Assert.Equal(1, player.CurrentLane);
        Assert.Equal(-30, runner.transform.position.x);

        Engine.Press(KeyCode.W);
        float top = 0;
        // Sampling half a second at 60 Hz catches the top of the jump, which must equal JumpHeight
        // exactly; 1.5 s later the runner is back at y = 1.
        for (int i = 0; i < 30; i++) { Engine.Step(1f / 60f); top = System.Math.Max(top, runner.transform.position.y); }
        Assert.Equal(player.JumpHeight, top);
        Run(1.5f);
        Assert.Equal(1, runner.transform.position.y, 1);

        Engine.Press(KeyCode.S);
        // The slide swaps PlayerCollider1 for PlayerCollider2 within one frame, and the colliders
        // are swapped back within 0.6 s.
        Engine.Step(1f / 60f);
        Assert.False(player.PlayerCollider1.enabled);
        Assert.True(player.PlayerCollider2.enabled);
        Run(0.6f);
        Assert.True(player.PlayerCollider1.enabled);
        Assert.False(player.PlayerCollider2.enabled);

        Run(1);
        // A 200 px swipe to the right, from lane 1, moves the runner one lane to lane 2.
        Engine.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(100, 100) });
        Run(0.1f);
        Engine.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(300, 100) });
        Run(0.1f);
        Engine.SetTouches();
        Run(0.5f);
        Assert.Equal(2, player.CurrentLane);
        // A touch that begins in a short frame with no physics step is still where the swipe starts.
        Engine.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(500, 100) });
        Engine.Step(1f / 500f);
        // A 100 px swipe to the left takes the runner back from lane 2 to lane 1.
        Engine.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(400, 100) });
        Run(0.1f);
        Engine.SetTouches();
        Run(0.5f);
        Assert.Equal(1, player.CurrentLane);

        // A runner pushed below the track is put back within one step at x = 0 and y between 1 and
        // 2, whatever lane it was in.
        runner.transform.position = new Vector3(-15, -2, 300);
        Engine.Step(1f / 60f);
        Assert.Equal(0, runner.transform.position.x);
        Assert.InRange(runner.transform.position.y, 1, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J10_FinishLine_PlacesThePlayerBehindTheRivalsThatCrossedFirst()
    {
        // The race starts with 100 diamonds, so the third-place reward of 25 gives the 125 checked
        // below.
        PlayerPrefs.SetInt("TotalDiamonds", 100);
        var scene = StartRace();
        var rivals = scene.Rivals.Where(r => r.activeInHierarchy).ToArray();
        Cross(rivals[0], scene);
        // Rival 1 is sent back and crosses a second time. The player's position of 3 shows that
        // the second crossing is not counted again.
        Cross(rivals[1], scene);
        rivals[1].transform.position = new Vector3(0, 1, 600);
        Engine.Step(1f / 60f);
        Cross(rivals[1], scene);
        // The player crosses in the air at DoubleJumpHeight, and the crossing still counts.
        Cross(scene.Characters[0], scene, scene.Characters[0].GetComponent<PlayerController>().DoubleJumpHeight);

        Assert.Equal("Position :3", scene.FinishLine.playerPositionText.text);
        Assert.Equal(25, scene.FinishLine.Reward);
        Assert.Equal(125, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalRaces"));
        // Third place still raises TotalRacesWon by one.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalRacesWon"));
        Assert.True(scene.GameController.RaceFinishedPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FinishLine_FourthPlacePaysFiveAndMissionsUnlockOnTheirThresholds()
    {
        // Both counts start one below a mission threshold: after this race they are 30 and 50, and
        // both missions are claimed.
        PlayerPrefs.SetInt("TotalRaces", 29);
        PlayerPrefs.SetInt("TotalRacesWon", 49);
        var scene = StartRace();
        Cross(scene.Characters[0], scene);
        // First place pays 100.
        Assert.Equal(100, scene.FinishLine.Reward);
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1Claimed"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission2Claimed"));

        // PlayerPrefs survive Engine.Reset, so the second race continues from 30 races and 50
        // wins.
        Engine.Reset();
        scene = StartRace();
        foreach (var rival in scene.Rivals.Where(r => r.activeInHierarchy).Take(3)) Cross(rival, scene);
        Cross(scene.Characters[0], scene);
        Assert.Equal(5, scene.FinishLine.Reward);
        // Fourth place pays 5 and adds a race (31) but no win, which stays at 50, while J10 shows
        // third place counts as a win.
        Assert.Equal(50, PlayerPrefs.GetInt("TotalRacesWon"));
        Assert.Equal(31, PlayerPrefs.GetInt("TotalRaces"));
    }
}
