using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: loads the start as the first scene would (LaunchManager on a new
/// GameObject), then runs the frame loop until the game quits or the frames run out.
/// Arguments: [--frames N] [--data FOLDER] [--endless]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 300;
        bool endless = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames")
            {
                frames = int.Parse(args[++i]);
            }
            else if (args[i] == "--data")
            {
                Application.persistentDataPath = args[++i];
            }
            else if (args[i] == "--endless")
            {
                endless = true;
            }
        }
        Console.WriteLine("Data folder: " + Application.persistentDataPath);

        // The first scene holds the start; its mode field is set as the scene would set it.
        new GameObject("LaunchManager").AddComponent<LaunchManager>().Endless = endless;
        Host.RunUntil(() => Host.QuitRequested, frames);
        return 0;
    }
}
