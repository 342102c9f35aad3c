using System;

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
        }
        Console.Error.WriteLine("usage: login USER PASSWORD");
        return 2;
    }
}
