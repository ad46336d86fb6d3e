/*
 * Prepares each test's game: a fresh temporary data folder, the DATA setting pointed at it, the
 * scene built and stepped once, then text commands run in order with their replies joined. Tests
 * run one at a time because Settings, the scene and the managers are all reached through static
 * members.
 */
using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the start's own scene on a data folder, as the program does.
/// </summary>
public static class Launch
{
    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "standin-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static void Start(string folder = null)
    {
        Settings.Set("DATA", folder ?? NewDataFolder());
        Scene.Build();
        EngineLoop.Step();
    }

    public static string Run(params string[] commands)
    {
        string output = string.Empty;
        foreach (string command in commands)
        {
            // Every reply ends with a newline, so callers can match a reply in the joined text or
            // Trim a single reply.
            output += Commands.Execute(command) + "\n";
        }
        return output;
    }
}
