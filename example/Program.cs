/*
 * Parses the arguments into game settings and a list of timed actions, builds the JungleScene
 * through a registered factory, then advances the game in fixed 1/60 s frames. Each frame runs
 * every action that is due, steps the engine, logs countdown changes and once a second prints the
 * visible runner's lane and position. The loop ends at 300 simulated seconds, on a level change or
 * when the finish panel shows. The exit code is 2 for a bad argument, 1 for an unfinished race and
 * 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the single-player race (JungleScene) on the engine stand-in and runs it at 60 frames a
/// second of simulated time until the finish panel shows or another level loads.
/// Arguments: seconds:W|A|S|D|Escape presses a key, seconds:attack|jump2|booster|blast|shield|potion|timer
/// taps a button (e.g. 6:D 8:W 9:attack), --character NAME, --seed N.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        var actions = new List<(float time, string what)>();
        for (int i = 0; i < args.Length; i++)
        {
            // Both options take the next argument through ++i. If a flag comes last with no value,
            // it falls through to the action parser, which finds no colon and exits with code 2.
            if (args[i] == "--character" && i + 1 < args.Length) PlayerPrefs.SetString("SelectedCharacter", args[++i]);
            else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[++i]));
            else
            {
                var parts = args[i].Split(':');
                // The invariant culture makes "6.5:D" parse the same on every locale; "1:2:W"
                // splits into three parts and is rejected.
                if (parts.Length != 2 || !float.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var t))
                {
                    Console.Error.WriteLine("Unknown argument: " + args[i]);
                    return 2;
                }
                actions.Add((t, parts[1]));
            }
        }

        Engine.Reset();
        RaceScene scene = null;
        // The lambda fills the captured scene variable, so scene is only non-null once loading has
        // run the factory; the button map below needs it.
        Engine.RegisterScene("JungleScene", () => scene = RaceScene.Build());
        Application.LoadLevel("JungleScene");
        var buttons = new Dictionary<string, GameObject>
        {
            ["attack"] = scene.AttackButton, ["jump2"] = scene.DoubleJumpButton, ["booster"] = scene.SpeedBoosterButton,
            ["blast"] = scene.RadiusBlastButton, ["shield"] = scene.ShieldButton, ["potion"] = scene.HeadStartButton,
            ["timer"] = scene.TimerButton,
        };
        var raceTime = scene.NetworkManager.RaceTime;
        string shownCountdown = null;
        // Reports fall on whole seconds: the first frame with Time.time at or past 1, then 2, and
        // so on.
        int nextReport = 1;
        // This is the highest y since the last report; it is reset after each one, so a jump's
        // peak shows in that second's line.
        float top = 0;
        // The inner loop takes actions from the front, so they must be in time order. OrderBy is
        // stable, so actions with equal times keep their command-line order.
        actions = actions.OrderBy(a => a.time).ToList();

        while (Time.time < 300 && Application.loadedLevelName == "JungleScene" && !scene.GameController.RaceFinishedPanel.activeSelf)
        {
            // Every action due by now runs before this frame's step: "6:D" fires on the first
            // frame where Time.time is at least 6.
            while (actions.Count > 0 && actions[0].time <= Time.time)
            {
                var what = actions[0].what;
                actions.RemoveAt(0);
                // Button names are checked before KeyCode names. Enum.TryParse is case-sensitive
                // here and also accepts a plain number as a key value.
                if (buttons.TryGetValue(what, out var button)) Engine.Tap(button);
                else if (Enum.TryParse<KeyCode>(what, out var key)) Engine.Press(key);
                else Console.Error.WriteLine("Unknown action: " + what);
                Console.WriteLine($"{Time.time,6:F2}s  {what}");
            }
            Engine.Step(1f / 60f);
            // A text is printed once when it changes while the label is visible, not on every
            // frame it stays the same.
            if (raceTime.text != shownCountdown && raceTime.gameObject.activeInHierarchy)
            {
                shownCountdown = raceTime.text;
                Console.WriteLine($"{Time.time,6:F2}s  countdown: {shownCountdown}");
            }
            // This is null until the race activates one of the characters.
            var runner = scene.Characters.FirstOrDefault(c => c.activeInHierarchy);
            if (runner != null) top = Math.Max(top, runner.transform.position.y);
            if (Time.time >= nextReport)
            {
                nextReport++;
                if (runner != null)
                {
                    var p = runner.GetComponent<PlayerController>();
                    var at = runner.transform.position;
                    Console.WriteLine($"{Time.time,6:F2}s  {runner.name} lane {p.CurrentLane}  x {at.x:F1}  y {at.y:F1} (top {top:F1})  z {at.z:F1}");
                }
                top = 0;
            }
        }

        if (Application.loadedLevelName != "JungleScene")
        {
            Console.WriteLine("Left the race: level " + Application.loadedLevelName + " loaded");
            return 0;
        }
        if (!scene.GameController.RaceFinishedPanel.activeSelf)
        {
            Console.WriteLine("The race did not finish");
            return 1;
        }
        // This replaces the "Position :" prefix of the finish text with "Place: ".
        Console.WriteLine(scene.FinishLine.playerPositionText.text.Replace("Position :", "Place: "));
        Console.WriteLine("Reward: " + scene.FinishLine.RewardText.text);
        Console.WriteLine("TotalDiamonds: " + PlayerPrefs.GetInt("TotalDiamonds", 0));
        return 0;
    }
}
