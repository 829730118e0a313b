using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: loads the game's scene on the stand-in engine and plays it from typed commands, one a
/// line. The save folder is the first argument, or SAVE_DIR, or ./saves.
/// </summary>
public static class Program
{
    private const string USAGE = "commands: press X Y | move X Y | release | wait S | click NAME | show | quit";

    public static void Main(string[] args)
    {
        string save_dir = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SAVE_DIR") ?? "saves";
        Directory.CreateDirectory(save_dir);
        GameScene scene = GameScene.Load(save_dir);
        // The scene's first frames: the save loads and the piece appears.
        Host.Run(0.1f);
        Console.WriteLine(USAGE);
        Console.WriteLine(scene.Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            if (!Run(scene, words)) Console.WriteLine(USAGE);
            else Console.WriteLine(scene.Status());
        }
        Host.Quit();
    }

    private static bool Run(GameScene scene, string[] words)
    {
        float x = 0, y = 0;
        bool numbers = words.Length == 3 && Number(words[1], out x) && Number(words[2], out y);
        switch (words[0])
        {
            case "press": if (!numbers) return false; Host.Press(x, y); return true;
            case "move": if (!numbers) return false; Host.Move(x, y); return true;
            case "release": if (words.Length != 1) return false; Host.Release(); return true;
            case "wait": if (words.Length != 2 || !Number(words[1], out x) || x < 0) return false; Host.Run(x); return true;
            case "click":
                if (words.Length != 2) return false;
                if (!Host.Click(words[1])) Console.WriteLine("no active, interactable button " + words[1]);
                return true;
            case "show":
                if (words.Length != 1) return false;
                foreach (string s in scene.Show()) Console.WriteLine("  " + s);
                return true;
            default: return false;
        }
    }

    private static bool Number(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && !float.IsNaN(value) && !float.IsInfinity(value);
    }
}
