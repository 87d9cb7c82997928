using System;

// The start: builds the loading scene, then reads one command a line from standard input until quit or end of input.
public static class Program
{
    public static int Main()
    {
        var commands = GameScene.Start();
        while (!commands.Quitted)
        {
            var line = Console.ReadLine();
            if (line == null) break;
            var output = commands.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        commands.Quit();
        return 0;
    }
}
