using System;
using StandIn;

/// <summary>
/// The program's start: builds the scene, runs the first frames, then takes typed commands one a line until quit or the
/// end of input. --data DIR (or STANDIN_DATA) chooses the data folder where the save is kept.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i].StartsWith("--"))
            {
                Settings.Set(args[i].Substring(2), args[i + 1]);
            }
        }
        Scene.Build();
        EngineLoop.Step();
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Out.WriteLine("> " + line.Trim());
            string output = Commands.Execute(line);
            if (output != null)
            {
                Console.Out.WriteLine(output);
            }
        }
    }
}
