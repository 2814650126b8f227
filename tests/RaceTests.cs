/*
 * Drives the single-player race after its countdown and checks the racers' mechanics: power-up
 * buttons and their timers, attacks and projectiles, obstacles, arrows and rolling balls, rival
 * behaviour, blast and shield areas, track generation, saved outfits and the multiplayer switch.
 * Race builds the scene with the obstacle generator off and runs 4.5 s so the runners have
 * started. Each test then places only the prefabs it needs, with Place, ahead of a runner. Runs
 * measures distance covered over a time, which is compared with speed times time to read
 * slow-downs and boosts. Lone leaves a single rival, so any reaction seen comes from that rival
 * alone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The race-scene jobs J4–J9, J12, J13, J15, J19 and J20 on the single-player race scene.</summary>
public class RaceTests : TestBase
{
    /// <summary>The race just after the countdown; "-" races with no character of the player's.</summary>
    static RaceScene Race(string character = "Ninja")
    {
        // The character is stored before the build. "-" matches no character, so only the rivals
        // run.
        PlayerPrefs.SetString("SelectedCharacter", character);
        var s = RaceScene.Build();
        s.ObstacleGenerator.gameObject.SetActive(false); // an empty track: each test places what it needs
        Run(4.5f);
        return s;
    }

    /// <summary>
    /// Instantiates a copy of the prefab at lane x and distance z, unrotated. y defaults to 0, the
    /// height J12 expects for track objects.
    /// </summary>
    static GameObject Place(GameObject prefab, float x, float z, float y = 0) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);

    static float Z(GameObject g) => g.transform.position.z;

    /// <summary>How far g runs in the given time.</summary>
    static float Runs(GameObject g, float seconds)
    {
        // Distance covered along z during the run. At a steady speed this is speed times seconds,
        // for example 50 * 1 = 50.
        float z = Z(g);
        Run(seconds);
        return Z(g) - z;
    }

    /// <summary>
    /// Only rivals set active are counted, so after Lone has switched the others off this returns
    /// just one.
    /// </summary>
    static GameObject[] Rivals(RaceScene s) => s.Rivals.Where(r => r.activeSelf).ToArray();

    /// <summary>The rival in the lane at x, the other rivals taken out of the race.</summary>
    static GameObject Lone(RaceScene s, float x)
    {
        // Each rival stays active only if its x equals the lane, so Single throws when no rival,
        // or more than one, stands in that lane.
        foreach (var r in Rivals(s)) r.SetActive(r.transform.position.x == x);
        return Rivals(s).Single();
    }

    /// <summary>
    /// Listed in the same order as the buttons, texts, amounts, durations and effects arrays in J4,
    /// so index i picks the same power-up in every one of them.
    /// </summary>
    static readonly string[] StockKeys = { "TotalDoubleJump", "TotalBoosters", "TotalRadius", "TotalShields", "TotalPotions", "TotalTimes" };

    [Theory]
    [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)]
    public void J4_PowerUpButton_TakesOneFromStock_CountsDown_AndRunsItsEffectForItsTime(int i)
    {
        // Two of each in stock, so a single use leaves 1.
        foreach (var key in StockKeys) PlayerPrefs.SetInt(key, 2);
        var s = Race();
        var g = s.GameController;
        var player = s.Characters[0];
        var p = player.GetComponent<PlayerController>();
        var rivals = Rivals(s).Select(r => r.GetComponent<EnemyAI>()).ToArray();
        // Rivals far ahead, out of reach of the player's blast, shield and deflection; the timer's
        // rivals stay, for the player to pass them.
        if (i != 5) foreach (var r in rivals) r.transform.position += new Vector3(0, 0, 400);
        var buttons = new[] { s.DoubleJumpButton, s.SpeedBoosterButton, s.RadiusBlastButton, s.ShieldButton, s.HeadStartButton, s.TimerButton };
        var texts = new[] { g.DoubleJumpText, g.SpeedBoosterText, g.RadiusBlastText, g.ShieldButtonText, g.HeadStartButtonText, g.TimerAttackButtonText };
        var amounts = new[] { g.DoubleJumpAmount, g.SpeedBoosterAmount, g.RadiusBlastAmount, g.ShieldButtonAmount, g.HeadStartButtonAmount, g.TimerAttackButtonAmount };
        // The duration is cast to a whole number of seconds to compare it with the countdown text,
        // which is checked against time.ToString().
        int time = (int)new[] { p.DoubleJumpTime, p.SpeedBoosterTime, p.BlastTime, p.ShieldTime, p.HeadStartTime, g.AttackTimerEffectDuration }[i];
        // The head start (index 4) counts as active only while boost and shield are both on. The
        // timer attack (index 5) counts as active only while every rival's EnemySpeed is 0.1.
        Func<bool>[] effects =
        {
            () => p.DoubleJumpFlag,
            () => p.SpeedBoosterFlag,
            () => p.BlastObjects.activeSelf,
            () => p.ShieldObjects.activeSelf,
            () => p.SpeedBoosterFlag && p.ShieldObjects.activeSelf,
            () => rivals.All(e => e.EnemySpeed == 0.1f),
        };
        var button = buttons[i];

        // A tap takes one from stock, greys and disables this button, hides every other power-up
        // button, and shows a countdown that starts at the full duration.
        Engine.Tap(button);
        Assert.Equal(1, PlayerPrefs.GetInt(StockKeys[i]));
        Assert.Equal("1", amounts[i].text);
        Assert.Equal(Color.gray, button.GetComponent<Image>().color);
        Assert.False(button.GetComponent<Button>().enabled);
        Assert.All(buttons.Where(b => b != button), b => Assert.False(b.activeSelf));
        Assert.True(texts[i].enabled);
        Assert.Equal(time.ToString(), texts[i].text);
        Assert.True(effects[i]());

        Engine.Tap(button); // the Button is disabled: nothing happens
        Assert.Equal(1, PlayerPrefs.GetInt(StockKeys[i]));

        // The stop condition ends the run early if the effect drops out, and the assert below then
        // fails. So the effect must last at least time - 1.5 s.
        Engine.Run(time - 1.5f, 1 / 60f, () => !effects[i]());
        Assert.True(effects[i]()); // the whole time
        // Under the timer attack, rivals held at 0.1 end up more than 50 behind the player.
        if (i == 5) Assert.All(rivals, r => Assert.True(Z(r.gameObject) < Z(player) - 50));
        // Only the booster and the head start change the player's speed. Over the next second the
        // distance covered equals that speed, to two decimals.
        float boosted = i == 1 || i == 4 ? p.SpeedBoosterSpeed : p.PlayerSpeed;
        Assert.Equal(boosted, Runs(player, 1), 2);
        Assert.Equal("1", texts[i].text);
        Assert.True(effects[i]());

        // After its time the effect stops and every rival is back at OriginalEnemySpeed. The
        // countdown reads 0, but the other buttons stay hidden for one more second.
        Run(1);
        Assert.False(effects[i]());
        Assert.All(rivals, e => Assert.Equal(e.OriginalEnemySpeed, e.EnemySpeed));
        Assert.Equal("0", texts[i].text);
        Assert.All(buttons.Where(b => b != button), b => Assert.False(b.activeSelf));

        // A second later every button is back, shown, enabled and white, and the countdown text is
        // hidden.
        Run(1);
        Assert.All(buttons, b => Assert.True(b.activeSelf && b.GetComponent<Button>().enabled && b.GetComponent<Image>().color == Color.white));
        Assert.False(texts[i].enabled);
    }

    [Fact]
    public void J4_AtTheEndOfACountdown_AButtonOutOfStockStaysHidden()
    {
        PlayerPrefs.SetInt("TotalBoosters", 1);
        PlayerPrefs.SetInt("TotalShields", 1);
        var s = Race();
        // The only booster is used, so stock is 0 when its countdown ends 6.5 s later. The booster
        // button stays hidden, while the unused shield's button shows again.
        Engine.Tap(s.SpeedBoosterButton);
        Run(6.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalBoosters"));
        Assert.False(s.SpeedBoosterButton.activeSelf);
        Assert.True(s.ShieldButton.activeSelf);
    }

    [Fact]
    public void J5_AttackButton_ThrowsTheShuriken_AndBlocksTheAttackForTheDelay()
    {
        var s = Race();
        s.Rivals.First(r => !r.activeSelf).SetActive(true); // a rival that starts after the player
        Run(1 / 60f);
        // The bots are switched off only after the late rival has had a frame to start.
        s.AIBots.SetActive(false);
        s.AttackSound.playCount = 0; // rivals attack with the same sound
        var ninja = s.Characters[0];
        var attack = ninja.GetComponent<Attack>();
        var shuriken = attack.ShurikenContainer;
        var image = s.AttackButton.GetComponent<Image>();
        var button = s.AttackButton.GetComponent<Button>();

        Engine.Tap(s.AttackButton);
        Assert.True(shuriken.activeSelf);
        // The shuriken appears 5 ahead of the ninja, at x 0 and y 0.
        Assert.Equal(new Vector3(0, 0, Z(ninja) + 5), shuriken.transform.position);
        Assert.Equal(1, s.AttackSound.playCount);
        Assert.Equal(Color.gray, image.color);
        Assert.False(button.enabled);

        Run(10 / 60f); // ShurikenMover: 2 further ahead of the thrower each frame
        // Ten frames at 2 per frame put it 20 ahead of the ninja.
        Assert.Equal(20, Z(shuriken) - Z(ninja), 3);

        // From the throw, the tap at about 1.17 s is ignored and the shuriken is hidden by 2.27 s.
        // The button is back by 3.27 s, when a tap throws again.
        Run(1);
        Engine.Tap(s.AttackButton); // during the cooldown
        Assert.Equal(1, s.AttackSound.playCount);
        Run(1.1f);
        Assert.False(shuriken.activeSelf); // hidden 2.2 s after the throw
        Assert.False(button.enabled);
        Run(1);
        Assert.Equal(Color.white, image.color);
        Assert.True(button.enabled);
        Engine.Tap(s.AttackButton);
        Assert.Equal(2, s.AttackSound.playCount);
    }

    [Fact]
    public void J5_AClownThrowsHalfASecondAfterThePress_AndAFrogCannotAttack()
    {
        var s = Race("Clown");
        s.AIBots.SetActive(false);
        s.AttackSound.playCount = 0;
        var clown = s.Characters[2];
        var projectile = clown.GetComponent<Attack>().ShurikenContainer;
        Engine.Tap(s.AttackButton);
        // The clown's projectile and its sound both come between 0.4 and 0.6 s after the tap.
        Run(0.4f);
        Assert.False(projectile.activeSelf);
        Assert.Equal(0, s.AttackSound.playCount);
        Run(0.2f);
        Assert.True(projectile.activeSelf);
        Assert.Equal(1, s.AttackSound.playCount);

        Run(3.5f); // past the cooldown
        var p = clown.GetComponent<PlayerController>();
        p.FrogFlag = true; // as a witch's spell leaves it
        p.ReceiveAttackFunctionForRpc(3, 2);
        // While FrogFlag is set, a tap plays no attack sound within a second.
        Engine.Tap(s.AttackButton);
        Run(1);
        Assert.Equal(1, s.AttackSound.playCount);
    }

    [Fact]
    public void J6_AWitchSpell_SlowsTheRivalItHits_AndTurnsItIntoAFrogForTheEffectDuration()
    {
        var s = Race("Witch");
        var witch = s.Characters[5];
        var spell = witch.GetComponent<Attack>().ShurikenContainer;
        var fx = spell.GetComponent<AttackingObject>();
        // The lone rival is moved into the witch's lane, 100 ahead, where the spell reaches it.
        var rival = Lone(s, -30);
        var e = rival.GetComponent<EnemyAI>();
        rival.transform.position = new Vector3(0, 1, Z(witch) + 100);

        Engine.Tap(s.AttackButton);
        // Runs at most two seconds and stops on the frame the rival turns into a frog.
        Engine.Run(2, 1 / 60f, () => e.FrogFlag);
        Assert.True(e.FrogFlag);
        Assert.False(spell.activeSelf);
        Assert.True(e.FrogBody.activeSelf);
        Assert.False(e.BodiesCollection.activeSelf);
        Assert.NotNull(GameObject.Find("BloodParticleEffect(Clone)"));
        Assert.Equal(1, s.ReceiveAttackSound.playCount);
        // The frog runs at OriginalEnemySpeed divided by the spell's EffectAmount; for example 40
        // / 2 = 20 covered in one second.
        Assert.Equal(e.OriginalEnemySpeed / fx.EffectAmount, Runs(rival, 1), 2);

        // One second plus EffectDuration - 0.5 s has passed since the hit, so the frog form must
        // end within EffectDuration + 0.5 s.
        Run(fx.EffectDuration - 0.5f);
        Assert.False(e.FrogFlag);
        Assert.False(e.FrogBody.activeSelf);
        Assert.True(e.BodiesCollection.activeSelf);
    }

    [Fact]
    public void J6_AShuriken_DestroysTheObstacleItHits()
    {
        var s = Race();
        var ninja = s.Characters[0];
        var shuriken = ninja.GetComponent<Attack>().ShurikenContainer;
        var obstacle = Place(s.ObstacleGenerator.Obstacle1, 0, Z(ninja) + 40);
        float z = Z(obstacle);
        Engine.Tap(s.AttackButton);
        Engine.Run(1, 1 / 60f, () => obstacle == null);
        Assert.True(obstacle == null);
        Assert.False(shuriken.activeSelf);
        // The particle effect appears 20 ahead of the obstacle's z, at x 0 and y 0.
        Assert.Equal(new Vector3(0, 0, z + 20), GameObject.Find("GenericParticleEffect(Clone)").transform.position);
        Assert.Equal(1, s.ObstacleHitSound.playCount);
    }

    [Fact]
    public void J7_AnObstacle_SlowsThePlayer_PlaysItsHitSound_AndIsDestroyed()
    {
        var s = Race();
        var player = s.Characters[0];
        var p = player.GetComponent<PlayerController>();
        // The obstacle is 20 ahead in the player's own lane, so running alone reaches it.
        var obstacle = Place(s.ObstacleGenerator.Obstacle1, 0, Z(player) + 20);
        var a = obstacle.GetComponent<AttackObstacle>();
        float z = Z(obstacle);
        Engine.Run(1, 1 / 60f, () => obstacle == null);
        Assert.True(obstacle == null);
        Assert.Equal(new Vector3(0, 0, z + 20), GameObject.Find("GenericParticleEffect(Clone)").transform.position);
        Assert.Equal(1, s.ObstacleHitSound.playCount);
        Assert.Equal(0, s.ReceiveAttackSound.playCount);
        // After the hit the player runs at OriginalPlayerSpeed / EffectAmount.
        Assert.Equal(p.OriginalPlayerSpeed / a.EffectAmount, Runs(player, 1), 2);

        // An obstacle named with "Shuriken" (a thrown star left on the track) sounds as an attack.
        var star = Place(s.ObstacleGenerator.Obstacle1, 0, Z(player) + 20);
        star.name = "ShurikenStar";
        // The star is placed 20 ahead and hit the same way. It plays ReceiveAttackSound once and
        // leaves the hit sound count at 1.
        Engine.Run(2, 1 / 60f, () => star == null);
        Assert.True(star == null);
        Assert.Equal(1, s.ReceiveAttackSound.playCount);
        Assert.Equal(1, s.ObstacleHitSound.playCount);
    }

    [Fact]
    public void J7_AnObstacle_SlowsARivalWithoutASound()
    {
        var s = Race("-");
        var rival = Lone(s, -30);
        var e = rival.GetComponent<EnemyAI>();
        // Placed 1.5 ahead in the rival's lane, so the rival reaches it within 0.1 s.
        var obstacle = Place(s.ObstacleGenerator.Obstacle1, -30, Z(rival) + 1.5f);
        Run(0.1f);
        Assert.True(obstacle == null);
        Assert.NotNull(GameObject.Find("GenericParticleEffect(Clone)"));
        // A rival's hit makes neither sound, yet it still slows the rival by the obstacle's
        // EffectAmount.
        Assert.Equal(0, s.ObstacleHitSound.playCount + s.ReceiveAttackSound.playCount);
        Assert.Equal(e.OriginalEnemySpeed / s.ObstacleGenerator.Obstacle1.GetComponent<AttackObstacle>().EffectAmount, Runs(rival, 1), 2);
    }

    [Fact]
    public void J7_AnObstacleNamedShuriken_IsDestroyedAfterSixtySeconds()
    {
        // The two tagged sound sources are created before the obstacle.
        new GameObject("ReceiveAttackSound", typeof(AudioSource)).tag = "ReceiveAttackSound";
        new GameObject("ObstacleHitSound", typeof(AudioSource)).tag = "ObstacleHitSound";
        var star = new GameObject("Shuriken", typeof(AttackObstacle));
        Engine.Run(59.9f, 0.1f); // Start ran at 0.1
        Assert.False(star == null);
        // The star is still there 59.8 s after Start and gone by 60.1 s.
        Engine.Run(0.3f, 0.1f);
        Assert.True(star == null);
    }

    [Theory]
    [InlineData("Tree")]
    [InlineData("Obstacle")]
    [InlineData("Arrow")]
    public void J8_ARival_RunsAtItsSpeed_AndReactsToWhatItsSensorSeesAhead(string seen)
    {
        var s = Race("-");
        var rival = Lone(s, -30);
        var e = rival.GetComponent<EnemyAI>();
        // With nothing ahead, the rival covers EnemySpeed in one second.
        Assert.Equal(e.EnemySpeed, Runs(rival, 1), 2);

        var trigger = s.ObstacleGenerator.RollingBallTrigger.GetComponent<RollingBallsTriggering>();
        // Tree maps to Obstacle8 and Arrow to the trigger's ArrowContainer; anything else maps to
        // Obstacle1. The tag check confirms that the chosen prefab carries the tag under test.
        var prefab = seen == "Tree" ? s.ObstacleGenerator.Obstacle8 : seen == "Arrow" ? trigger.ArrowContainer : s.ObstacleGenerator.Obstacle1;
        Assert.Equal(seen, prefab.tag);
        Place(prefab, -30, Z(rival) + 20);
        Run(0.1f);
        if (seen == "Tree")
        {
            // Half a second after placing the tree, the rival is in lane 2, x = 15 * (2 - 3) =
            // -15.
            Run(0.4f);
            Assert.Equal(2, e.CurrentLane); // lane 1 always turns right
            Assert.Equal(-15, rival.transform.position.x, 3);
        }
        else if (seen == "Obstacle")
            Assert.True(e.CurrentLane == 2 || rival.transform.position.y > 3); // a turn right or a jump
        else
            Assert.True(!e.PlayerCollider1.enabled && e.PlayerCollider2.enabled); // a slide
    }

    [Fact]
    public void J8_ARivalAttacksTheRacerAheadWithinItsAttackSensor()
    {
        var s = Race("-"); // rivals with nothing to attack yet
        foreach (var r in Rivals(s)) r.SetActive(false);
        var player = s.Characters[0];
        var p = player.GetComponent<PlayerController>();
        // Only the player and the witch rival run, with the witch 35 behind the player in lane 0.
        player.SetActive(true);
        var witch = s.Rivals[5];
        witch.SetActive(true);
        witch.transform.position = new Vector3(0, 1, Z(player) - 35);

        Engine.Run(2, 1 / 60f, () => p.FrogFlag);
        Assert.True(p.FrogFlag); // the witch's spell
        Assert.True(p.FrogBody.activeSelf);
        Assert.False(p.BodiesCollection.activeSelf);
        Assert.Equal(1, s.ReceiveAttackSound.playCount);
        // The frog player covers OriginalPlayerSpeed / 2 * 0.5 in half a second; for example 50 /
        // 2 * 0.5 = 12.5.
        Assert.Equal(p.OriginalPlayerSpeed / 2 * 0.5f, Runs(player, 0.5f), 2);
    }

    [Fact]
    public void J8_ARivalJumpsOverASlowerRivalAhead_WithoutAttackingIt()
    {
        var s = Race("-");
        foreach (var r in Rivals(s)) r.SetActive(false);
        var (slow, fast) = (s.Rivals[0], s.Rivals[3]); // Ninja, and BruceLee, who throws at once
        slow.SetActive(true);
        fast.SetActive(true);
        slow.transform.position = new Vector3(-30, 1, 500);
        fast.transform.position = new Vector3(-30, 1, 490); // within sensorLength, not yet passed
        // Within two frames the fast rival is jumping, its EnableAttackFlag is still set and its
        // projectile is still hidden.
        Run(2 / 60f);
        Assert.True(fast.GetComponent<EnemyAI>().JumpFlag);
        Assert.True(fast.GetComponent<Attack>().EnableAttackFlag);
        Assert.False(fast.GetComponent<Attack>().ShurikenContainer.activeSelf);
    }

    [Fact]
    public void J8_ARivalPicksUpPowerUps_AndRunsTheirEffects()
    {
        var s = Race("-");
        var rival = Lone(s, -30);
        var e = rival.GetComponent<EnemyAI>();
        // The four PowerUp fields are read by reflection and placed 10, 12, 14 and 16 ahead of the
        // rival, at y 1 in its lane.
        var pickUps = new[] { "PowerUp1", "PowerUp2", "PowerUp3", "PowerUp4" }
            .Select(n => (GameObject)typeof(ObstacleGenerator).GetField(n).GetValue(s.ObstacleGenerator))
            .Select((prefab, i) => Place(prefab, -30, Z(rival) + 10 + 2 * i, 1)).ToArray();
        Run(0.5f);
        Assert.All(pickUps, u => Assert.True(u == null));
        Assert.True(e.ShieldObjects.activeSelf);
        Assert.True(e.BlastObjects.activeSelf);
        Assert.True(e.DoubleJumpFlag);
        Assert.True(e.SpeedBoosterFlag);
        // Boost, shield and blast are all on at 0.5 s and still boosting through 1.5 s, and all
        // are off by 5.5 s. The double jump lasts longer but is off by 6.5 s.
        Assert.Equal(e.SpeedBoosterSpeed, Runs(rival, 1), 2);
        Run(4);
        Assert.False(e.SpeedBoosterFlag || e.ShieldObjects.activeSelf || e.BlastObjects.activeSelf);
        Assert.True(e.DoubleJumpFlag);
        Run(1);
        Assert.False(e.DoubleJumpFlag);
    }

    [Fact]
    public void J8_AnAttackedRival_ChangesLaneOneToFourSecondsLater()
    {
        var s = Race("-");
        var rival = Lone(s, -30);
        var e = rival.GetComponent<EnemyAI>();
        // The rival is moved to the middle lane, so a change to either side can be seen.
        rival.transform.position = new Vector3(0, 1, Z(rival));
        Run(0.1f);
        // A third of the draws keep the lane, so a few attacks in a row are sure to show a change.
        for (int i = 0; i < 12 && rival.transform.position.x == 0; i++)
        {
            e.ReceiveAttack(1, 2); // as an obstacle or a projectile hit does
            // No lane change in the first 0.95 s. 3.5 s more brings the time to 4.45 s, past the
            // four-second limit.
            Run(0.95f);
            Assert.Equal(0, rival.transform.position.x);
            Run(3.5f);
        }
        // A change moves one lane, to x -15 or 15.
        Assert.Contains(rival.transform.position.x, new[] { -15f, 15f });
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J8_ARacerReachingADeflector_SlowsItsOwnerForTwoToThreeSeconds(bool playerAhead)
    {
        var s = Race("-");
        // The rival at -30 is ahead and the one at -15 behind, before the one behind is moved.
        var ahead = s.Rivals.First(r => r.activeSelf && r.transform.position.x == -30);
        var behind = s.Rivals.First(r => r.activeSelf && r.transform.position.x == -15);
        if (playerAhead)
        {
            ahead.SetActive(false);
            ahead = s.Characters[0];
            // With playerAhead, the player takes the place of the rival in front.
            ahead.SetActive(true);
        }
        var e = ahead.GetComponent<EnemyAI>();
        var p = ahead.GetComponent<PlayerController>();
        float Speed() => playerAhead ? p.PlayerSpeed : e.EnemySpeed;
        behind.transform.position = ahead.transform.position + new Vector3(0, 0, -2.5f); // on the deflector, not the runner
        Run(0.05f);
        // After 0.05 s the runner behind is removed, so no later contact adds to the slow-down.
        behind.SetActive(false);
        float o = playerAhead ? p.OriginalPlayerSpeed : e.OriginalEnemySpeed;
        // The owner is slowed to a half or a third of its original speed.
        Assert.Contains(Speed(), new[] { o / 2, o / 3 });
        Run(3);
        // Three seconds later the original speed is back.
        Assert.Equal(o, Speed());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J9_ABlastArea_SlowsTheRunnerBehindTheBlaster_ToAFifthForTheBlastDuration(bool playerBlasts)
    {
        PlayerPrefs.SetInt("TotalRadius", 1);
        var s = Race();
        var player = s.Characters[0];
        var p = player.GetComponent<PlayerController>();
        var rival = Lone(s, 15);
        var e = rival.GetComponent<EnemyAI>();
        // The rival is in lane 15, 10 behind the player when the player blasts and 10 ahead when
        // the rival blasts, so the victim is always the runner behind.
        rival.transform.position = new Vector3(15, 1, Z(player) + (playerBlasts ? -10 : 10));
        if (playerBlasts) Engine.Tap(s.RadiusBlastButton);
        else e.EnableBlast();
        Run(0.05f);
        var victim = playerBlasts ? rival : player;
        float speed = playerBlasts ? e.OriginalEnemySpeed : p.OriginalPlayerSpeed;
        float duration = playerBlasts ? e.BlastDurationTime : p.BlastDurationTime;
        // Over duration - 0.2 s the victim runs at a fifth of its speed; for example speed 50 and
        // duration 5 give 10 * 4.8 = 48, to one decimal.
        Assert.Equal(speed / 5 * (duration - 0.2f), Runs(victim, duration - 0.2f), 1);
        // By then duration + 0.15 s has passed since the blast, so the next half-second is at full
        // speed.
        Run(0.3f);
        Assert.Equal(speed * 0.5f, Runs(victim, 0.5f), 2);
    }

    [Fact]
    public void J3_AnArrowHitsAStandingRunner_AndPassesOverASlidingOne()
    {
        var s = Race();
        s.AIBots.SetActive(false);
        var player = s.Characters[0];
        var p = player.GetComponent<PlayerController>();
        var arrows = s.ObstacleGenerator.RollingBallTrigger.GetComponent<RollingBallsTriggering>().ArrowContainer;
        var arrow = Place(arrows, 0, Z(player) + 10);
        // Sliding at once, the player gets more than 2 past an arrow 10 ahead within 0.4 s. The
        // arrow is left in place and the speed is unchanged.
        Engine.Press(KeyCode.S);
        Run(0.4f);
        Assert.True(Z(player) > Z(arrow) + 2);
        Assert.False(arrow == null);
        Assert.Equal(p.PlayerSpeed, Runs(player, 1), 2);

        arrow = Place(arrows, 0, Z(player) + 10);
        // Running upright into the next arrow destroys it and slows the player by the arrow's
        // EffectAmount.
        Run(0.4f);
        Assert.True(arrow == null);
        Assert.Equal(p.OriginalPlayerSpeed / arrows.GetComponent<AttackObstacle>().EffectAmount, Runs(player, 1), 2);
    }

    [Fact]
    public void J9_TheShield_DestroysObstaclesAndArrowsBeforeTheyHit()
    {
        PlayerPrefs.SetInt("TotalShields", 1);
        var s = Race();
        s.AIBots.SetActive(false);
        var player = s.Characters[0];
        var arrows = s.ObstacleGenerator.RollingBallTrigger.GetComponent<RollingBallsTriggering>().ArrowContainer;
        // An obstacle 20 ahead and an arrow 40 ahead are both gone within 1.2 s at full speed. No
        // hit sound plays, so the shield removed them.
        var obstacle = Place(s.ObstacleGenerator.Obstacle1, 0, Z(player) + 20);
        var arrow = Place(arrows, 0, Z(player) + 40);
        Engine.Tap(s.ShieldButton);
        Assert.Equal(player.GetComponent<PlayerController>().PlayerSpeed * 1.2f, Runs(player, 1.2f), 2);
        Assert.True(obstacle == null && arrow == null);
        Assert.Equal(0, s.ObstacleHitSound.playCount);
    }

    [Fact]
    public void J12_TheTrackIsFilledAhead_InSinglePlayerOnly()
    {
        var s = RaceScene.Build();
        var g = s.ObstacleGenerator;
        // A single frame after the build fills the track.
        Engine.Step(1 / 60f);
        var prefabs = new[] { g.Obstacle1, g.Obstacle2, g.Obstacle3, g.Obstacle4, g.Obstacle5, g.Obstacle6, g.Obstacle7, g.Obstacle8, g.Obstacle9,
            g.RollingBallTrigger, g.PowerUp1, g.PowerUp2, g.PowerUp3, g.PowerUp4 }.Select(p => p.name + "(Clone)").ToArray();
        var placed = Engine.SceneObjects.Where(o => o.name.EndsWith("(Clone)")).OrderBy(o => Z(o)).ToArray();
        Assert.All(placed, o => Assert.Contains(o.name, prefabs));
        Assert.All(placed, o => Assert.Contains(o.transform.position.x, new[] { -30f, -15f, 0f, 15f, 30f }));
        Assert.All(placed, o => Assert.Equal(0f, o.transform.position.y));
        // The z list starts at the generator's own z. Every gap is 20 to 39, every object but the
        // last lies below generator + 600, and the last lies at or past it, so placing stops at
        // the first object past 600.
        var z = new[] { Z(g.gameObject) }.Concat(placed.Select(Z)).ToArray();
        Assert.All(z.Skip(1).Zip(z, (b, a) => b - a), d => Assert.InRange(d, 20, 39));
        Assert.All(z.Skip(1).SkipLast(1), v => Assert.True(v < Z(g.gameObject) + 600));
        Assert.True(z.Last() >= Z(g.gameObject) + 600);
        // No empty "New Game Object" is left behind.
        Assert.Null(GameObject.Find("New Game Object"));

        Engine.Reset();
        // The flag is a static set before the build. With it set, the generator is disabled and
        // nothing is placed.
        MultiPlayerSceneFlag.multiPlayerFlag = true;
        s = RaceScene.Build();
        Engine.Step(1 / 60f);
        Assert.False(s.ObstacleGenerator.enabled);
        Assert.DoesNotContain(Engine.SceneObjects, o => o.name.EndsWith("(Clone)"));
    }

    /// <summary>
    /// True when a child spawned by a trigger at triggerZ sits where its kind belongs:
    /// LeftRollingBalls at x 30 and RightRollingBalls at x -30, 100 to 300 ahead, and arrow
    /// containers in any lane 400 to 800 ahead. For example, with a trigger at 1000,
    /// LeftRollingBalls at (30, y, 1250) passes.
    /// </summary>
    static bool Spawned(GameObject child, float triggerZ)
    {
        var p = child.transform.position;
        float ahead = p.z - triggerZ;
        return child.name switch
        {
            "LeftRollingBalls(Clone)" => p.x == 30 && ahead >= 100 && ahead <= 300,
            "RightRollingBalls(Clone)" => p.x == -30 && ahead >= 100 && ahead <= 300,
            _ => child.name.StartsWith("ArrowContainer") && new[] { -30f, -15f, 0f, 15f, 30f }.Contains(p.x) && ahead >= 400 && ahead <= 800,
        };
    }

    [Fact]
    public void J13_ARunnerEnteringTheTrigger_SpawnsBallsOrArrowsAhead_OnceInSevenSeconds()
    {
        var s = Race();
        s.AIBots.SetActive(false);
        var player = s.Characters[0];
        // The trigger is 20 ahead in the player's lane, so running alone enters it.
        var trigger = Place(s.ObstacleGenerator.RollingBallTrigger, 0, Z(player) + 20);
        float tz = Z(trigger);
        Engine.Run(1, 1 / 60f, () => trigger.transform.childCount > 0);
        Assert.Equal(1, trigger.transform.childCount);
        var first = trigger.transform.GetChild(0).gameObject;
        Assert.True(Spawned(first, tz), first.name + " at " + first.transform.position);

        player.transform.position = new Vector3(0, 1, tz - 5); // through again within 7 s
        // A second pass within seven seconds adds no child.
        Run(0.5f);
        Assert.Equal(1, trigger.transform.childCount);

        // 0.5 + 6.6 = 7.1 s after the first spawn, a pass spawns exactly one new child.
        Run(6.6f);
        player.transform.position = new Vector3(0, 1, tz - 5); // and after them
        Engine.Run(0.5f, 1 / 60f, () => trigger.transform.Cast<Transform>().Any(t => t.gameObject != first));
        var children = trigger.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c != first).ToArray();
        Assert.Single(children);
        Assert.True(Spawned(children[0], tz));
    }

    [Theory]
    [InlineData("JungleScene", false)]
    [InlineData("CityScene", true)]
    public void J13_OnlyInACity_TheArrowsComeFromFiveContainers(string level, bool city)
    {
        RaceScene.Register();
        Application.LoadLevel(level);
        var prefab = GameObject.Find("ObstacleGenerator").GetComponent<ObstacleGenerator>().RollingBallTrigger;
        var r = prefab.GetComponent<RollingBallsTriggering>();
        // Containers 2 to 5 are filled with renamed copies, so each arrow's name shows which
        // container it came from.
        GameObject Copy(int n) { var c = UnityEngine.Object.Instantiate(r.ArrowContainer); c.name = "ArrowContainer" + n; return Engine.MakePrefab(c); }
        (r.ArrowContainer2, r.ArrowContainer3, r.ArrowContainer4, r.ArrowContainer5) = (Copy(2), Copy(3), Copy(4), Copy(5));
        var runner = new GameObject("Runner", typeof(BoxCollider)) { tag = "Player" }.GetComponent<BoxCollider>();
        // A fixed seed makes the 60 random spawns the same on every run.
        UnityEngine.Random.InitState(7);
        var triggers = Enumerable.Range(0, 60).Select(i => Place(prefab, 0, 3000 + 10 * i)).ToArray();
        Engine.Step(1 / 60f);
        // OnTriggerEnter is called directly with a Player-tagged collider, once for each trigger,
        // in the same frame.
        foreach (var t in triggers) Engine.Call(t.GetComponent<RollingBallsTriggering>(), "OnTriggerEnter", runner);
        var arrows = triggers.SelectMany(t => t.transform.Cast<Transform>(), (t, c) => (t, c.gameObject))
            .Where(p => p.gameObject.name.StartsWith("Arrow")).ToArray();
        Assert.NotEmpty(arrows);
        Assert.All(arrows, p => Assert.True(Spawned(p.gameObject, Z(p.t))));
        // Only the city level spawns arrows with more than one distinct name.
        Assert.Equal(city, arrows.Select(p => p.gameObject.name).Distinct().Count() > 1);
    }

    [Fact]
    public void J13_RollingBallsArePushedSidewaysAndBackEveryPhysicsStep()
    {
        RaceScene.Build();
        var r = GameObject.Find("ObstacleGenerator").GetComponent<ObstacleGenerator>().RollingBallTrigger.GetComponent<RollingBallsTriggering>();
        var left = Place(r.LeftRollingBalls, 30, 5000).GetComponent<Rigidbody>();
        var right = Place(r.RightRollingBalls, -30, 5000).GetComponent<Rigidbody>();
        for (int i = 0; i < 10; i++) Engine.Step(Time.fixedDeltaTime);
        // Ten steps each add -10 (left) or +10 (right) sideways and -1..-21 back as acceleration.
        Assert.Equal(-10 * Time.fixedDeltaTime * 10, left.velocity.x, 3);
        Assert.Equal(10 * Time.fixedDeltaTime * 10, right.velocity.x, 3);
        Assert.All(new[] { left, right }, b => Assert.InRange(b.velocity.z, -21 * Time.fixedDeltaTime * 10, -1 * Time.fixedDeltaTime * 10));
    }

    [Fact]
    public void J15_AnObstacleAheadIsShown_AndDestroyedOncePassed_OtherTagsAreLeftAlone()
    {
        var s = Race();
        s.AIBots.SetActive(false);
        var player = s.Characters[0];
        // An obstacle 100 ahead and a power-up 110 ahead, both in lane -30.
        var obstacle = Place(s.ObstacleGenerator.Obstacle1, -30, Z(player) + 100);
        var pickUp = Place(s.ObstacleGenerator.PowerUp1, -30, Z(player) + 110);
        // A hidden renderer is added to the power-up, to see whether the distance check touches
        // other tags.
        var pickUpRenderer = new GameObject("Mesh", typeof(Renderer)).GetComponent<Renderer>();
        pickUpRenderer.transform.SetParent(pickUp.transform, false);
        pickUpRenderer.enabled = false;
        var renderer = obstacle.GetComponentInChildren<Renderer>();
        // The obstacle's renderer is off until the player is near, and is on after 1.5 s.
        Assert.False(renderer.enabled);
        Run(1.5f);
        Assert.True(renderer.enabled);
        Assert.False(obstacle == null);
        // Once passed, the obstacle is destroyed, while the power-up stays and its renderer stays
        // off.
        Run(2);
        Assert.True(obstacle == null);
        Assert.False(pickUp == null);
        Assert.False(pickUpRenderer.enabled);
    }

    [Theory]
    [InlineData("Ninja", 0, "NinjaCurrentBody", 2)]
    [InlineData("Cowboy", 1, "CowboyCurrentBody", 3)]
    public void J19_TheRaceShowsTheSavedOutfit(string character, int index, string key, int body)
    {
        PlayerPrefs.SetInt(key, body);
        var s = Race(character);
        var bodies = s.Characters[index].GetComponentInChildren<SelectedBodyEnabler>();
        // Only the saved body of the three is active, and for the cowboy the animator uses
        // avatars[body - 1].
        Assert.Equal(new[] { 1, 2, 3 }.Select(b => b == body), bodies.Bodies.Select(b => b.activeSelf));
        if (character == "Cowboy") Assert.Same(bodies.avatars[body - 1], bodies.anim.avatar);
    }

    [Fact]
    public void J20_TheMultiplayerFlag_SwitchesTheSceneBeforeTheRunnersStart()
    {
        var s = RaceScene.Build();
        s.NetworkManager.gameObject.SetActive(false);
        s.PlayersCollection.SetActive(true);
        s.AIBots.SetActive(true);
        // With the flag off, one frame leaves the network manager off and the players and bots on.
        Engine.Step(1 / 60f);
        Assert.False(s.NetworkManager.gameObject.activeSelf); // flag off: nothing changes
        Assert.True(s.PlayersCollection.activeSelf && s.AIBots.activeSelf);

        Engine.Reset();
        MultiPlayerSceneFlag.multiPlayerFlag = true;
        s = RaceScene.Build();
        s.NetworkManager.gameObject.SetActive(false);
        s.PlayersCollection.SetActive(true);
        s.AIBots.SetActive(true);
        s.Characters[0].SetActive(true);
        // With the flag on, the first frame turns the network manager on and the players and bots
        // off.
        Engine.Step(1 / 60f);
        Assert.True(s.NetworkManager.gameObject.activeSelf);
        Assert.False(s.PlayersCollection.activeSelf || s.AIBots.activeSelf);
        Assert.Equal(0, s.Characters[0].GetComponent<PlayerController>().OriginalSpeedBoosterSpeeed); // its Start never ran
    }
}
