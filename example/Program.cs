/*
 * Drives the game from the console. It keeps PlayerPrefs in a file under the user's local
 * application data and starts a Game that prints through Console.WriteLine. It then turns each
 * input line into one call on that Game, stopping once the game sets Quit or input ends.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the scene named (Menu by default, the game's first scene) and reads commands, one a line:
/// wait S | touch F began|moved|ended X Y | key NAME | click Type.Method | show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Set first so that every float.Parse below reads a dot as the decimal separator, whatever
        // the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.KeepIn(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SurvivalShooter", "PlayerPrefs.txt"));
        var game = new Game(Console.WriteLine);
        game.Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while (!game.Quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    case "wait": game.Wait(float.Parse(words[1])); break;
                    case "touch":
                        game.Touch(int.Parse(words[1]), Enum.Parse<TouchPhase>(words[2], true), float.Parse(words[3]), float.Parse(words[4]));
                        break;
                    case "key": game.Key(Enum.Parse<KeyCode>(words[1], true)); break;
                    case "click": game.Click(words[1]); break;
                    case "show": foreach (string shown in game.Show()) Console.WriteLine(shown); break;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A missing word, an unreadable number or an unknown phase or key name only prints
                // this usage line, and the loop goes on with the next line.
                Console.WriteLine("Usage: wait S | touch F began|moved|ended X Y | key NAME | click Type.Method | show");
            }
        }
    }
}
