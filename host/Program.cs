// Starts the game as the Unity player would: dotnet run --project host -- [--screen WxH] [--data DIR]
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        int width = 1080;
        int height = 1920;
        string data = Path.Combine(Directory.GetCurrentDirectory(), "persistentData");
        // Arguments are read in pairs. For example, "--screen 720x1280" sets width 720 and height
        // 1280. Any other or malformed pair prints the usage and exits with 2.
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == "--screen" && i + 1 < args.Length && args[i + 1].Split('x').Length == 2
                && int.TryParse(args[i + 1].Split('x')[0], out width) && int.TryParse(args[i + 1].Split('x')[1], out height))
                continue;
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = Path.GetFullPath(args[i + 1]);
                continue;
            }
            Console.Error.WriteLine("usage: host [--screen WxH] [--data DIR]");
            return 2;
        }
        Host host = new Host(data, width, height);
        Console.Write(host.Start());
        string line;
        // The loop ends on quit or at the end of input. Each non-blank line is echoed with "> "
        // and run trimmed.
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            Console.Write(host.Command(line.Trim()));
        }
        // When input runs out without a quit, the game is still asked to quit.
        if (!host.Quit)
            UnityEngine.Application.Quit();
        return 0;
    }
}
