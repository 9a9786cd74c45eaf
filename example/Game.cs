using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a key script through the engine: "N KEY..." holds those keys for N frames ("N" alone holds
/// none), "click NAME" presses a shown button before the next frame, and "#" starts a comment.
/// </summary>
public static class Game
{
    static readonly string[] Markers =
        { "Green Marker 1", "Green Marker 2", "Green Marker 3", "Blue Marker 1", "Blue Marker 2", "Blue Marker 3" };

    /// <summary>
    /// Starts a new game and runs its first frame, which opens the Menu scene.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.Start("Menu");
        Engine.RunFrame(new KeyCode[0]);
    }

    /// <summary>
    /// Plays one line of a key script; false when the line held nothing to play.
    /// </summary>
    public static bool Play(string line)
    {
        string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return false;
        }
        if (words[0] == "click" && words.Length == 2) {
            var button = GameObject.Find(words[1])?.GetComponent<Button>();
            if (button == null) {
                Console.WriteLine($"{words[1]} is not a button on this screen: not pressed");
            } else {
                button.onClick();
            }
            return true;
        }
        if (!int.TryParse(words[0], out int frames) || frames < 1) {
            Console.WriteLine($"bad line, skipped (wants a frame count or click): {line}");
            return false;
        }
        var keys = new List<KeyCode>();
        foreach (string word in words.Skip(1)) {
            // Enum.TryParse also takes numbers, which name no key here.
            if (!char.IsLetter(word[0]) || !Enum.TryParse(word, true, out KeyCode key)) {
                Console.WriteLine($"bad line, skipped (no key {word}): {line}");
                return false;
            }
            keys.Add(key);
        }
        for (int i = 0; i < frames && !Engine.Ended; i++) {
            Engine.RunFrame(keys);
        }
        return true;
    }

    public static string Status()
    {
        string status = $"frame {Engine.Frame} {Engine.SceneName}:";
        if (Engine.SceneName == "Menu") {
            string screen = new[] { "Title Screen", "Stage Screen" }.FirstOrDefault(s => GameObject.Find(s) != null);
            return $"{status} {screen ?? "no screen"}";
        }
        string shown = string.Join(" ", Markers.Where(m => GameObject.Find(m) != null));
        string banner = GameObject.Find("Green Wins") != null ? "Green Wins" : GameObject.Find("Blue Wins") != null ? "Blue Wins" : "none";
        var camera = GameObject.Find("Main Camera");
        return $"{status} stage {(GameObject.Find("Battlefield") != null ? "Battlefield" : "Error")}"
            + $" | green {Fighter("GreenSlime")} | blue {Fighter("BlueSlime")}"
            + $" | score {ScoreTracker.score1}-{ScoreTracker.score2} | markers [{shown}] | banner {banner}"
            + FormattableString.Invariant($" | camera {camera.transform.position} size {camera.GetComponent<Camera>().orthographicSize:0.00}");
    }

    static string Fighter(string name)
    {
        var fighter = GameObject.Find(name);
        return fighter.transform.position + (fighter.GetComponent<SpriteRenderer>().enabled ? "" : " hidden");
    }
}
