/*
 * Parses the command line into options and timed actions, launches the game through GameHost, then
 * advances the engine clock to each action's time in order and performs it as a key press, a swipe
 * or a handler tap. After the last action it runs on to the requested end time and quits so the
 * game saves. It then prints the panels still open and every exception the engine caught, and
 * returns 1 if there were any, else 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- [--seconds N] [--data DIR] [--server] [--robot] [T:Type.Method] [T:key:KeyName] [T:swipe:left|right|up|down]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 5f;
        var actions = new List<(float at, string what)>();
        for (int i = 0; i < args.Length; i++)
        {
            // --seconds is the end time counted from the start, not extra time after the last
            // action; without it the run ends at 5 seconds.
            if (args[i] == "--seconds") seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (args[i] == "--data") Engine.DataPath = args[++i];
            else if (args[i] == "--robot") GameHost.Robot = true;
            else if (args[i] == "--server") Environment.SetEnvironmentVariable("GAME_SERVER_URL", new GameServerStandIn().Start());
            else
            {
                int colon = args[i].IndexOf(':');
                // Only the first colon splits, so "2.5:key:Space" gives time 2.5 and action
                // "key:Space", which is split again when it runs.
                actions.Add((float.Parse(args[i].Substring(0, colon), CultureInfo.InvariantCulture), args[i].Substring(colon + 1)));
            }
        }

        GameHost.Launch();
        foreach (var action in actions.OrderBy(a => a.at))
        {
            // Actions are sorted by time, so this is the wait since the previous action; two
            // actions at the same time give a wait of zero.
            Engine.RunFor(action.at - Time.time);
            Console.WriteLine($"[{Time.time:0.00}s] {action.what}");
            string[] parts = action.what.Split(':');
            if (parts[0] == "key") Engine.PressKey(Enum.Parse<KeyCode>(parts[1]));
            else if (parts[0] == "swipe") Engine.Swipe(new Vector2(540, 960), new Vector2(540, 960) + Direction(parts[1]) * 300);
            else GameHost.Tap(action.what);
        }
        Engine.RunFor(seconds - Time.time);
        // The player leaves the game: OnApplicationQuit saves, so the next launch on this data folder shows it.
        Engine.Quit();

        Console.WriteLine("Open panels: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<BasePanel>()
            .Where(p => p.gameObject.activeInHierarchy).Select(p => p.panelType)));
        foreach (Exception e in Engine.Exceptions) Console.WriteLine("Exception: " + e);
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }

    static Vector2 Direction(string name) => name switch
    {
        "left" => Vector2.left,
        "right" => Vector2.right,
        "up" => Vector2.up,
        _ => Vector2.down,
    };
}
