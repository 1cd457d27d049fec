// Stand-in of the Unity player (not Unity itself): builds the game's scenes and prefabs in code
// (Scenes.cs), loads Init, then reads one command a line from standard input:
//   wait S     run S seconds of frames        tap      one frame with a tap
//   click NAME click the active button NAME   look     print the active objects and what they show
//   away S     leave the app for S seconds of real time
// Options: --data DIR (persistentDataPath), --www DIR (the ad storage), --scene NAME (start in a
// scene other than Init, as playing one scene in the editor does).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string data = "data", scene = "Init";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--www") Engine.www = args[i + 1];
            else if (args[i] == "--scene") scene = args[i + 1];
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        // What the video ads SDK attaches to the game's hook.
        VideoAD.ShowVideoAd = () => Console.WriteLine("video ad shown");
        Scenes.MakePrefabs();
        Engine.buildScene = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.EndFrame();
        for (string line; (line = Console.ReadLine()) != null;) Command(line.Trim());
    }

    static void Command(string line)
    {
        var words = line.Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                for (double end = Engine.time + double.Parse(argument) - 1e-6; Engine.time < end;) Engine.Frame();
                break;
            case "tap":
                Input.tap = true;
                Engine.Frame();
                break;
            case "click":
                var button = Engine.Active().Where(g => g.name == argument).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null) Console.WriteLine("no active button " + argument);
                else if (!button.interactable) Console.WriteLine("button " + argument + " is not interactable");
                else Engine.Frame(button.onClick.Invoke);
                break;
            case "look":
                foreach (var go in Engine.Active().Where(g => g.transform.parent == null)) Look(go, 0);
                break;
            case "away":
                Pause(true);
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(argument)));
                Pause(false);
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command " + line);
                break;
        }
    }

    static void Pause(bool pause)
    {
        foreach (var go in Engine.Active().ToArray()) Engine.Send(go, "OnApplicationPause", pause);
    }

    /// <summary>The stand-in of the renderer: one line an active object, indented by depth.</summary>
    static void Look(GameObject go, int depth)
    {
        var p = go.transform.position;
        var shows = go.components.Select(c => c.Show()).Where(s => s != null).Prepend($"{go.name} ({F(p.x)}, {F(p.y)}, {F(p.z)})");
        Console.WriteLine(new string(' ', 2 * depth) + string.Join(" ", shows));
        foreach (var child in go.transform.children)
            if (child.gameObject.activeSelf) Look(child.gameObject, depth + 1);
    }

    /// <summary>Two decimals, with no minus sign on a zero.</summary>
    static string F(float v) => (Math.Round(v, 2) + 0.0).ToString("F2");
}
