using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the app, then hands it standard input's commands, one a line, until the input ends or the app quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        AppScene.Build();
        AppScene.Frames(5);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            AppScene.Run(line);
        }
    }
}
