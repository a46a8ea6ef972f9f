/*
 * Sets the invariant culture for number parsing and printing, takes the prefs file and seed from
 * the arguments, and runs GameHost on standard input and output.
 */
using System;
using System.Globalization;

/// <summary>
/// 控制台入口：dotnet run --project host [-- PREFS_FILE [SEED]]，命令从标准输入读取
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string prefs = args.Length > 0 ? args[0] : "PlayerPrefs.txt";
        // A seed that is not an integer makes int.Parse throw.
        int seed = args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount;
        new GameHost(prefs, seed).Run(Console.In, Console.Out);
    }
}
