// Stand-in for UnityEngine.Application, Screen and SystemInfo: a desktop player; OpenURL and Quit are recorded.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English, French, German, Italian, Spanish, Unknown }

    public static class Application
    {
        static string dataPath;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get; set; }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>Where PlayerPrefs and the game's files are kept; a host may point it at a temporary folder.</summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? (dataPath = Path.Combine(AppContext.BaseDirectory, "persistent")); }
            set { dataPath = value; }
        }

        /// <summary>The last URL that the game opened.</summary>
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Unity hands the URL to the system to open; this stub only records it in lastOpenedURL.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; }
        /// <summary>
        /// Unity closes the player; here a flag is set and the program keeps running.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        [Obsolete("Application.CaptureScreenshot is obsolete. Use ScreenCapture.CaptureScreenshot instead")]
        public static void CaptureScreenshot(string filename) { }

        internal static void Reset()
        {
            lastOpenedURL = null;
            quitRequested = false;
            isEditor = false;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 96f; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "CPU"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static string graphicsDeviceType { get { return "Null"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }
}
