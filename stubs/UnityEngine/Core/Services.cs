// Headless stand-in for Unity's static services (not Unity): Time, Mathf, Random, Debug, Application,
// Screen, Cursor and Input. Time is simulated and advanced by EngineLoop.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            // deltaTime has no cap in this stub; Unity limits it to Time.maximumDeltaTime.
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    /// <summary>
    /// Seedable random numbers (InitState gives repeatable runs).
    /// </summary>
    public static class Random
    {
        private static System.Random _random = new System.Random();

        /// <summary>
        /// A seed repeats the sequence of System.Random, not the numbers Unity gives for the same
        /// seed.
        /// </summary>
        public static void InitState(int seed) => _random = new System.Random(seed);

        public static float value => (float)_random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);

        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself comes back only when both bounds are
        /// equal; Unity's float Range can return max.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
    }

    /// <summary>
    /// Writes the log to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception)
        {
            EngineLoop.RecordException(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        LinuxPlayer = 13
    }

    /// <summary>
    /// The running player: a built player (isEditor false) whose StreamingAssets folder lies beside the
    /// program.
    /// </summary>
    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string productName { get; set; } = "Game";

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static bool isEditor => false;

        public static bool isPlaying => true;

        /// <summary>
        /// Only logs and sets a flag for EngineLoop, where Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen,
        FullScreenWindow,
        Windowed
    }

    /// <summary>
    /// The player window; a resolution change is only remembered.
    /// </summary>
    public static class Screen
    {
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };

        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        public static bool fullScreen { get; set; }

        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            // The new size applies at once here; Unity switches the resolution when the current
            // frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
            fullScreen = fullscreenMode != FullScreenMode.Windowed;
        }
    }

    public enum CursorMode
    {
        Auto
    }

    /// <summary>
    /// The cursor texture is only remembered (EngineLoop.CursorTexture shows it to the host).
    /// </summary>
    public static class Cursor
    {
        internal static Texture2D Texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Texture = texture;
    }

    public enum KeyCode
    {
        Space = 32,
        Q = 113
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineLoop.IsKeyDown(key);
    }
}
