// Console start of the game: `dotnet run --project host [--data DIR] [--lang LANGUAGE]`, then typed
// commands on standard input (see README.md).
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "fishgame");
        var language = SystemLanguage.English;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--lang") language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
        }

        GameHost.Boot(data, language);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(GameHost.Execute(line));
        }
        return 0;
    }
}
