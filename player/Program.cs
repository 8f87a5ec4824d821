using System;
using System.IO;
using UnityEngine;

// The start: builds the main scene as the Unity player would load it, then runs the commands of a
// script file (first argument) or of stdin, one per line.
public static class Program
{
    public static int Main(string[] args)
    {
        MainScene.Load();
        Commands commands = new Commands(Console.Out);
        using (TextReader reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            commands.RunScript(reader);
        // The game's exceptions were logged one line each as they happened; TRACE=1 prints their stacks.
        if (Environment.GetEnvironmentVariable("TRACE") != null)
            foreach (Exception e in Engine.Errors)
                Console.Error.WriteLine(e);
        return Engine.Errors.Count == 0 ? 0 : 1;
    }
}
