using System;
using System.IO;

/// <summary>
/// Does the engine's part for a scene of the game, chosen by the first argument.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : string.Empty)
        {
            case "login":
                if (args.Length == 3)
                    return LoginScene.Run(args[1], args[2]);
                break;
            case "match":
                if (args.Length <= 2)
                    return MatchScene.Run(args.Length == 2 ? int.Parse(args[1]) : MatchScene.DefaultFrames,
                        Console.IsInputRedirected ? Console.In : TextReader.Null);
                break;
        }
        Console.Error.WriteLine("usage: login USER PASSWORD | match [FRAMES] < input lines (FRAME NAME VALUE)");
        return 2;
    }
}
