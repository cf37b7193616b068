// The start: runs the game on the stand-in engine, one command a line from standard input or a file.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        GameHost host = new GameHost(args.Length > 0 ? args[0] : "save");
        TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
        string line;
        while (!host.Quit && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(host.Do(line));
        }
        return 0;
    }
}
