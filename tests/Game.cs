using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example, the program's start, on typed lines in its own folder, where PlayerPrefs live.
static class Game
{
    public static string Run(string lines, string prefs = null, string folder = null)
    {
        folder ??= Directory.CreateTempSubdirectory("forestry").FullName;
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), prefs);
        }
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write(lines.Replace(';', '\n') + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    // The lines of the output that start with the given text, in order.
    public static string[] Lines(string output, string start)
    {
        return output.Split('\n').Where(l => l.StartsWith(start)).ToArray();
    }

    public static string Prefs(string opened, bool tutorialDone = true)
    {
        return "SteeringType=0\nOpenedLevels=" + opened + (tutorialDone ? "\ntutorial_saw=1" : "") + "\n";
    }
}
