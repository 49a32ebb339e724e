using System;
using System.IO;

/// <summary>
/// The start: builds the game's scenes, runs the frame loop and reads one command a line from standard input,
/// printing what is on screen after each. Options: --seed N (repeatable runs), --save FOLDER (where the
/// saves are kept between runs), --scene NAME (start in another scene: Sandbox).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int seed = 1;
        string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        string scene = Scenes.Bootstrap;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--seed":
                    seed = int.Parse(args[i + 1]);
                    break;
                case "--save":
                    save = args[i + 1];
                    break;
                case "--scene":
                    scene = args[i + 1];
                    break;
                default:
                    Console.Error.WriteLine("usage: Host [--seed N] [--save FOLDER] [--scene NAME] < commands");
                    return 2;
            }
        }

        var host = new GameHost(seed, save);
        host.Start(scene);
        Console.Write(GameHost.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            bool goOn;
            try
            {
                goOn = host.Execute(line);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("! " + e.Message);
                continue;
            }
            if (!goOn)
            {
                break;
            }
            Console.Write(GameHost.Screen());
        }
        return 0;
    }
}
