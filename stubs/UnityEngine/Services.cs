// Stand-in of the Unity engine (not Unity itself): scene loading, and the ads service, which prints
// instead of showing an ad.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in of the ads service: always ready, and showing an ad prints it.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show() => System.Console.WriteLine("ad shown");
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only so that the game's using of this namespace compiles; nothing here is called.</summary>
    internal static class Placeholder { }
}
