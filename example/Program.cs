using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: loads the start as the first scene would (LaunchManager on a new
/// GameObject), then runs the frame loop until the game quits or the frames run out.
/// Arguments: [--frames N] [--data FOLDER]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 300;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--frames")
            {
                frames = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--data")
            {
                Application.persistentDataPath = args[i + 1];
            }
        }
        Console.WriteLine("Data folder: " + Application.persistentDataPath);

        new GameObject("LaunchManager").AddComponent<LaunchManager>();
        Host.RunUntil(() => Host.QuitRequested, frames);
        return 0;
    }
}
