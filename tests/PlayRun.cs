using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>Runs the built example as a process, as a player types into it.</summary>
public static class PlayRun
{
    public static string NewPrefs()
    {
        return Directory.CreateTempSubdirectory("prefs").FullName;
    }

    /// <summary>The lines that the example printed for the commands, on that PlayerPrefs folder.</summary>
    public static List<string> Lines(string prefs, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Play.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        info.Environment["UNITY_PLAYERPREFS_DIR"] = prefs;
        using Process process = Process.Start(info);
        process.StandardInput.WriteLine(string.Join("\n", commands));
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
    }

    /// <summary>The status lines as key-value maps: the first is at start, then one a command.</summary>
    public static List<Dictionary<string, string>> Status(string prefs, params string[] commands)
    {
        return Lines(prefs, commands).Where(l => l.StartsWith("level ")).Select(l =>
        {
            string[] words = l.Split(' ');
            var pairs = new Dictionary<string, string>();
            for (int i = 0; i + 1 < words.Length; i += 2)
            {
                pairs[words[i]] = words[i + 1];
            }
            return pairs;
        }).ToList();
    }

    public static double Number(this Dictionary<string, string> status, string key)
    {
        return double.Parse(status[key], System.Globalization.CultureInfo.InvariantCulture);
    }
}
