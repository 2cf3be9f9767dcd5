// The start: dotnet run --project player [-- SAVE_FOLDER] < commands
using System;

public static class Program
{
    public static int Main(string[] _args)
    {
        // Reads commands from standard input; the save folder is the first argument, or "save"
        // when none is given.
        Host kHost = new Host(_args.Length > 0 ? _args[0] : "save");
        string kLine;
        // The loop ends on quit or when input runs out, because ReadLine then returns null.
        while (kHost.isQuit == false && (kLine = Console.ReadLine()) != null)
        {
            Console.Write(kHost.execute(kLine));
        }
        // If input ends without a quit command, quit still runs once here.
        if (kHost.isQuit == false)
        {
            kHost.quit();
        }
        return 0;
    }
}
