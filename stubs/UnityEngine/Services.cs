// Stand-in for the Unity engine (not Unity's code): time, input, settings, scenes, logging and
// IMGUI as the game's scripts use them; all state lives in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString());
        public static void LogError(object message) => Host.Log("ERROR: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run and only ints are kept, unlike Unity, which
        /// stores PlayerPrefs on disk across runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static List<string> openedURLs = new List<string>();

        public static void OpenURL(string url) { openedURLs.Add(url); Host.Log("Open URL: " + url); }
        public static void Quit() { Host.QuitRequested = true; Host.Log("Application quit"); }
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// The fullscreen flag and refresh rate are ignored and only width and height are kept,
        /// unlike Unity, which applies them too.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Handheld
    {
        /// <summary>Logs the movie and returns at once, as if it had played to its end.</summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Host.Log("Movie: " + path);
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class Light : Behaviour { }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        /// <summary>What was drawn this frame, with the colour it was drawn in.</summary>
        public static List<(Rect rect, Texture texture, Color color)> drawn = new List<(Rect, Texture, Color)>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image, color));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.ActiveScene;
        /// <summary>The load happens at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex.ToString());
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        /// <summary>The current scene runs on while the load takes Host.AsyncLoadSeconds.</summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex.ToString(), Host.AsyncLoadSeconds);
    }
}
