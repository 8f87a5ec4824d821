/*
 * Drives the scene from text scripts and inspects the results: Run executes each newline-separated
 * line on one Commands, Sent filters the recorded server operations, and Shown checks whether an
 * object is active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the main scene as the player does, for the tests.
public static class Scene
{
    public static Commands Run(string script)
    {
        Commands commands = new Commands(System.IO.TextWriter.Null);
        foreach (string line in script.Split('\n'))
            commands.Execute(line);
        return commands;
    }

    public static List<Dictionary<byte, object>> Sent(int tag)
    {
        // Keeps only operations with key 200 whose entry 100 equals tag.
        return GameServerStandIn.Sent.Where(op => op.Key == 200 && (int)op.Value[100] == tag).Select(op => op.Value).ToList();
    }

    public static bool Shown(string path)
    {
        // False as well when any parent is inactive.
        return Commands.Find(path).activeInHierarchy;
    }
}
