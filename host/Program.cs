// The start: does what the Unity player does. Sets the data folder and the seed, instantiates the boot
// prefab (the GameManager tree), runs frames and feeds the typed commands to the stand-in engine.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game from the command line: it sets up the data folder and seed, boots the prefab, then
/// reads one command per input line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Resources path of the prefab that is instantiated once at start as the root of the game.
    /// </summary>
    public const string Boot_Prefab = "Prefabs/GameManager";

    public static int Main(string[] args)
    {
        string data = "save";
        // Without --seed each run gets a different seed; passing the same --seed repeats the
        // UnityEngine.Random sequence.
        int seed = Environment.TickCount;
        // i + 1 < args.Length ensures a flag always has a value after it, and ++i skips that
        // value; a trailing flag with nothing after it is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
        }
        // GetFullPath resolves a relative folder such as the default "save" against the current
        // directory.
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        UnityEngine.Random.InitState(seed);

        UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Boot_Prefab));
        // One frame runs before any command is read.
        Stand_In.Run_Frames(1);

        string line;
        // Reading stops on a quit request, at the end of input, or when Run_Command returns false
        // for "quit".
        while (!Stand_In.Quit_Requested && (line = Console.ReadLine()) != null)
        {
            if (!Run_Command(line.Trim())) break;
        }
        // Application.Quit is called only when no quit was requested already.
        if (!Stand_In.Quit_Requested) Application.Quit();
        return 0;
    }

    /// <summary>Runs one command line; false on quit.</summary>
    static bool Run_Command(string line)
    {
        // Blank lines and lines starting with "#" are skipped and reading goes on.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes "0.5" parse the same on every locale.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                case "wait": Stand_In.Run_Seconds(F(1)); break;
                case "show": Console.WriteLine(Stand_In.Show()); break;
                // click, slide and pick print "nothing to <line>" when the call returns false,
                // then run one frame; press runs no frame.
                case "click": Report(Stand_In.Click(w[1]), line); Stand_In.Run_Frames(1); break;
                case "key": Stand_In.Key(w[1], w[2] == "down"); Stand_In.Run_Frames(1); break;
                case "press": Stand_In.Press(w[1]); break;
                case "slide": Report(Stand_In.Slide(w[1], F(2)), line); Stand_In.Run_Frames(1); break;
                case "pick": Report(Stand_In.Pick(w[1], int.Parse(w[2])), line); Stand_In.Run_Frames(1); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("bad command: " + line);
        }
        return true;
    }

    static void Report(bool done, string line)
    {
        if (!done) Console.WriteLine("nothing to " + line);
    }
}
