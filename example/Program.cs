using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the key script named as the argument, else standard input, printing a status line after
/// each line played.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Game.Start();
        Console.WriteLine(Game.Status());
        string line;
        while (!Engine.Ended && (line = script.ReadLine()) != null) {
            if (Game.Play(line)) {
                Console.WriteLine(Game.Status());
            }
        }
        Console.WriteLine(Engine.Ended ? "The game quit." : "End of the key script.");
    }
}
