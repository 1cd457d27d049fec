// Stand-in of the Unity engine (not Unity itself): time, input, screen, application, saved
// preferences, JSON, logging, downloads and textures. Application.OpenURL stands in for the device,
// which prints the address instead of opening it; AndroidJavaClass and AndroidJavaObject stand in
// for the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>The host's tap is mouse button 0 pressed for one frame, at the screen's centre.</summary>
    public static class Input
    {
        internal static bool tap;

        public static bool GetMouseButtonDown(int button) => tap && button == 0;

        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public enum RuntimePlatform
    {
        Android,
    }

    public static class Application
    {
        /// <summary>Before a script sets it, frames run at 30 a second, the Android default.</summary>
        public static int targetFrameRate = 30;

        public static string persistentDataPath { get; internal set; }

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string identifier => "com.example.runner";

        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath, so the next run finds them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Prefs.TryGetValue(key, out var value) ? value : "";

        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            WriteIndented = true,
        }));
    }

    /// <summary>Public fields to and from JSON, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>http://HOST/PATH reads HOST/PATH (url-decoded) under the host's --www folder; file:// reads the file.</summary>
    public class WWW
    {
        readonly byte[] bytes = new byte[0];
        public readonly string error;

        public WWW(string url)
        {
            string path = url.StartsWith("file://")
                ? url.Substring("file://".Length)
                : Path.Combine(Engine.www, Uri.UnescapeDataString(url.Substring(url.IndexOf("://") + 3)));
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "404 Not Found";
        }

        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture => new Texture2D(bytes);
    }

    /// <summary>Keeps the PNG it was read from; width and height come from its header.</summary>
    public class Texture2D : Object
    {
        readonly byte[] png;

        internal Texture2D(byte[] png) => this.png = png;

        public int width => Header(16);
        public int height => Header(20);

        int Header(int at) => png.Length < 24 ? 0 : png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];

        public byte[] EncodeToPNG() => png;
    }

    public class Sprite : Object
    {
        internal Rect rect;
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, texture = texture };
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>The Android bridge: the current activity answers getPackageName with Application.identifier.</summary>
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) =>
            methodName == "getPackageName" ? (T)(object)Application.identifier : throw new NotSupportedException(methodName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}
