using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: loads the start as the first scene would (LaunchManager on a new
/// GameObject), runs the frame loop until the game quits or the frames run out, and passes the
/// player's input to the engine: a script of steps run in order (see README).
/// Arguments: [--frames N] [--data FOLDER] [--endless] [--input "STEP;STEP;..."]
/// Steps: "move H,V" holds the joystick (-1..1 on each axis), "wait N" waits N frames,
/// "click PATH" waits (up to 1200 frames) until the button at that object path is shown, then clicks it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 300;
        bool endless = false;
        Queue<string> steps = new Queue<string>();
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
            else if (args[i] == "--input")
            {
                foreach (string step in args[++i].Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    steps.Enqueue(step.Trim());
                }
            }
        }
        Console.WriteLine("Data folder: " + Application.persistentDataPath);
        // The game's ads are Android's: it runs as the Android player does.
        Application.platform = RuntimePlatform.Android;

        // The first scene holds the start; its mode field is set as the scene would set it.
        new GameObject("LaunchManager").AddComponent<LaunchManager>().Endless = endless;
        int waited = 0;
        for (int frame = 0; frame < frames && !Host.QuitRequested; frame++)
        {
            while (steps.Count > 0 && Input(steps.Peek(), ref waited))
            {
                steps.Dequeue();
                waited = 0;
            }
            Host.Step();
        }
        return 0;
    }

    /// <summary>
    /// Applies one step; false while the step still waits.
    /// </summary>
    private static bool Input(string step, ref int waited)
    {
        string[] parts = step.Split(' ', 2);
        switch (parts[0])
        {
            case "move":
                string[] axes = parts[1].Split(',');
                Host.SetAxis("Horizontal", float.Parse(axes[0]));
                Host.SetAxis("Vertical", float.Parse(axes[1]));
                return true;
            case "wait":
                return waited++ >= int.Parse(parts[1]);
            case "click":
                GameObject go = GameObject.Find(parts[1]);
                Button button = go != null && go.activeInHierarchy ? go.GetComponent<Button>() : null;
                if (button != null)
                {
                    Console.WriteLine("> click " + parts[1]);
                    button.onClick.Invoke();
                    return true;
                }
                return waited++ >= 1200;
            default:
                throw new ArgumentException("Unknown input step: " + step);
        }
    }
}
