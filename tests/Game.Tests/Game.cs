/*
 * Runs the built host as a separate dotnet process for each test run and talks to it over standard
 * input and output. Each Game owns a new temporary data folder; the constructor can seed it with a
 * PlayerPrefs.json save, and Run starts Host.dll with that folder, a www folder and a starting
 * scene. Run then writes the commands, closes input and returns all that the host printed. Pref
 * and Save read that same file back between runs, and setting Save rewrites the save entry before
 * the next Run. Several Runs on one Game share the data folder, so a later run starts from the
 * prefs an earlier one left.
 */
using System.Diagnostics;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The game as a player starts it: the built host in a fresh process, with its own data folder.</summary>
sealed class Game
{
    /// <summary>
    /// The whole save sits under this one pref key as a JSON string inside the JSON file, so it is
    /// encoded twice, and Save parses the string once more.
    /// </summary>
    const string SaveKey = "__MR_RIGHT_BETA_41";
    public static readonly string Www = FindWww();
    public readonly string Data = Directory.CreateTempSubdirectory("game").FullName;

    string Prefs => Path.Combine(Data, "PlayerPrefs.json");

    /// <summary>A save written before the first run: the given fields over a fresh one's.</summary>
    public Game(string save = null)
    {
        // Without a save the data folder stays empty until the host writes its own prefs.
        if (save == null) return;
        var data = JsonNode.Parse("""{"MusicSwitch":true,"LevelDatas":[],"RoleDatas":[]}""").AsObject();
        // Each top-level field of the given JSON replaces the default's. For {"PlayGameCount":3}
        // the save keeps MusicSwitch, LevelDatas and RoleDatas and gains PlayGameCount 3.
        // DeepClone is needed because a node that already has a parent cannot be put into another
        // object.
        foreach (var (key, value) in JsonNode.Parse(save).AsObject()) data[key] = value?.DeepClone();
        File.WriteAllText(Prefs, new JsonObject { [SaveKey] = data.ToJsonString() }.ToJsonString());
    }

    /// <summary>The prefix that picks level n from Home.</summary>
    public static string Level(int n) => $"wait 0.1\nclick Btn_Play\nwait 0.1\nclick {n}\nwait 0.1\n";

    /// <summary>
    /// Counts occurrences that don't overlap: "a,b,a" split on "a" gives three pieces, so 2; text
    /// without the part gives 0.
    /// </summary>
    public static int Count(string text, string part) => text.Split(part).Length - 1;

    public string Pref(string key) => JsonNode.Parse(File.ReadAllText(Prefs))[key].GetValue<string>();

    public JsonNode Save
    {
        get => JsonNode.Parse(Pref(SaveKey));
        set
        {
            var prefs = JsonNode.Parse(File.ReadAllText(Prefs));
            prefs[SaveKey] = value.ToJsonString();
            File.WriteAllText(Prefs, prefs.ToJsonString());
        }
    }

    public string Run(string commands, string www = null, string scene = "Init")
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--data", Data, "--www", www ?? Www, "--scene", scene })
            start.ArgumentList.Add(a);
        using var host = Process.Start(start);
        // Closing input after the commands gives the host end of input, and ReadToEnd then returns
        // once the host has finished writing. The added newline ends the last command.
        host.StandardInput.Write(commands + "\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        // Any run whose host exits with a nonzero code fails the calling test.
        Assert.Equal(0, host.ExitCode);
        return output;
    }

    static string FindWww()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); ; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "www"))) return Path.Combine(dir.FullName, "stubs", "www");
    }
}
