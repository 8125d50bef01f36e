using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project example -- [--seed N] [--scene title|game|results|wheel] [SCRIPT]`. Loads the scene
/// (title when not named), then runs the script from the file, or else from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = "title", file = null;
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed")
                UnityEngine.Random.InitState(int.Parse(args[++i]));
            else if (args[i] == "--scene")
                scene = args[++i];
            else
                file = args[i];
        }
        Scenes.Register();
        Engine.Load(scene);
        Script.Run(file == null ? Console.In : File.OpenText(file));
    }
}
