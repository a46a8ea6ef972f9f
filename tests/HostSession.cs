using System.Diagnostics;
using System.Text;

/// <summary>
/// Runs the built host as a child process with its own prefs file, types command lines and reads
/// back the screen it prints after each one (up to its world: line).
/// </summary>
public sealed class HostSession : IDisposable
{
    private readonly Process process;
    private readonly StringBuilder log = new StringBuilder();
    public readonly string PrefsFile;
    public string Screen { get; private set; }

    public HostSession(string prefs, int seed = 1)
    {
        PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(PrefsFile, prefs.Replace(";", "\n"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" \"{PrefsFile}\" {seed}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        process = Process.Start(info);
        process.ErrorDataReceived += (s, e) => { lock (log) { log.AppendLine(e.Data); } };
        process.BeginErrorReadLine();
        Screen = ReadScreen();
    }

    /// <summary>What the host logged (sounds, vibration, ads, analytics, billing); complete after Quit.</summary>
    public string Log
    {
        get { lock (log) { return log.ToString(); } }
    }

    public string World => Screen.Split('\n').Last(l => l.StartsWith("world:"));

    public string Send(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
        return Screen = ReadScreen();
    }

    /// <summary>Waits a second at a time until the screen shows the text; fails after the limit.</summary>
    public string WaitFor(string text, int seconds = 60)
    {
        for (int i = 0; i < seconds && !Screen.Contains(text); i++)
        {
            Send("wait 1");
        }
        Assert.Contains(text, Screen);
        return Screen;
    }

    /// <summary>Ends the host (it saves on quit) and returns the saved keys.</summary>
    public Dictionary<string, string> Quit()
    {
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Flush();
        process.WaitForExit(30000);
        process.WaitForExit();
        return File.ReadAllLines(PrefsFile).Where(l => l.Contains('='))
            .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 3));
    }

    private string ReadScreen()
    {
        StringBuilder screen = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null)
        {
            screen.Append(line).Append('\n');
            if (line.StartsWith("world:"))
            {
                break;
            }
        }
        return screen.ToString();
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            process.Kill();
        }
        process.Dispose();
        File.Delete(PrefsFile);
    }
}
